/* Stand-in for sipui2.dll, the support library that SipMarketApi (with sipuicom.dll) and MdApi (with hft_md.dll)
   load after their main DLL. Nothing is looked up in it, so it exports nothing. */
