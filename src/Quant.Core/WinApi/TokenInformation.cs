/*
 * Defines managed versions of Windows access-token structures and enums with the same names. They
 * describe a token's impersonation level, elevation state and integrity label.
 */
using System;

namespace Quant.Core.WinApi
{
    internal enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous,
        SecurityIdentification,
        SecurityImpersonation,
        SecurityDelegation
    }

    internal struct SID_AND_ATTRIBUTES
    {
        public IntPtr Sid;
        public int Attributes;
    }

    internal struct TOKEN_ELEVATION
    {
        /// <summary>
        /// A nonzero value means the token is elevated.
        /// </summary>
        public int TokenIsElevated;
    }

    internal enum TOKEN_ELEVATION_TYPE
    {
        /// <summary>
        /// Numbering starts at 1 to match the Windows values.
        /// </summary>
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull,
        TokenElevationTypeLimited
    }

    internal struct TOKEN_MANDATORY_LABEL
    {
        public SID_AND_ATTRIBUTES Label;
    }
}
