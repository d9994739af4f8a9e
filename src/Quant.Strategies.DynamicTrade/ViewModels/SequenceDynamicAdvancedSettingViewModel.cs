/*
 * Edits the advanced order settings in a popup, loading them from CustomSetting and writing them
 * back on save. The three quantity modes (fixed, random and position ratio) exclude each other:
 * setting one to true sets the other two to false. The increasing and decreasing price flags stay
 * opposite, each setter writing the other's backing field. The constructor seeds FixedQuantity,
 * the random-quantity switch and a fixed-mode default, then InitSetting overwrites the modes from
 * CustomSetting; DoSave checks the input, stores it and closes the window, and DoCancel only
 * closes it.
 */
using Quant.Core;
using Quant.Framework;
using Quant.Framework.ViewModels;
using Quant.Services;
using Quant.Modules.Common;
using GalaSoft.MvvmLight.Command;

namespace Quant.Strategies.DynamicTrade.ViewModels
{
    /// <summary>
    /// Holds the dialog's working copy; nothing reaches CustomSetting until DoSave passes its
    /// checks.
    /// </summary>
    public class SequenceDynamicAdvancedSettingViewModel : BaseViewModel
    {
        #region 属性

        /// <summary>
        /// 下单数量
        /// </summary>
        private bool _isOrderQuantity;
        public bool IsOrderQuantity
        {
            get { return _isOrderQuantity; }
            set
            {
                _isOrderQuantity = value;
                RaisePropertyChanged("IsOrderQuantity");
            }
        }

        /// <summary>
        /// 定量值
        /// </summary>
        private decimal _fixedQuantity;
        public decimal FixedQuantity
        {
            get { return _fixedQuantity; }
            set
            {
                _fixedQuantity = value;
                RaisePropertyChanged("FixedQuantity");
            }
        }

        /// <summary>
        /// 定量
        /// </summary>
        private bool _isFixedCapacity;
        public bool IsFixedCapacity
        {
            get { return _isFixedCapacity; }
            set
            {
                _isFixedCapacity = value;
                RaisePropertyChanged("IsFixedCapacity");
                // Only a true value cascades; the false values it assigns to the other two trigger
                // no further changes, so the setters do not loop.
                if (_isFixedCapacity)
                {
                    IsRandomQuantity = false;
                    IsPositionRatio = false;
                }
            }
        }

        /// <summary>
        /// 随机量
        /// </summary>
        private bool _isRandomQuantity;
        public bool IsRandomQuantity
        {
            get { return _isRandomQuantity; }
            set
            {
                _isRandomQuantity = value;
                RaisePropertyChanged("IsRandomQuantity");
                // Same exclusion as IsFixedCapacity, started from the random side.
                if (_isRandomQuantity)
                {
                    IsFixedCapacity = false;
                    IsPositionRatio = false;
                }
            }
        }

        /// <summary>
        /// 按盘口比例挂单
        /// </summary>
        private bool _isPositionRatio;
        public bool IsPositionRatio
        {
            get { return _isPositionRatio; }
            set
            {
                _isPositionRatio = value;
                RaisePropertyChanged("IsPositionRatio");
                // Same exclusion again, started from the position-ratio side.
                if (_isPositionRatio)
                {
                    IsFixedCapacity = false;
                    IsRandomQuantity = false;
                }
            }
        }

        /// <summary>
        /// 随机量
        /// </summary>
        private decimal _randomQuantity;
        public decimal RandomQuantity
        {
            get { return _randomQuantity; }
            set
            {
                _randomQuantity = value;
                RaisePropertyChanged("RandomQuantity");
            }
        }

        /// <summary>
        /// 盘口深度
        /// </summary>
        private ComboBoxModel _positionDepthSource;
        public ComboBoxModel PositionDepthSource
        {
            get { return _positionDepthSource; }
            set
            {
                _positionDepthSource = value;
                RaisePropertyChanged("PositionDepthSource");
            }
        }

        /// <summary>
        /// 盘口比例
        /// </summary>
        private ComboBoxModel _positionRatioSource;
        public ComboBoxModel PositionRatioSource
        {
            get { return _positionRatioSource; }
            set
            {
                _positionRatioSource = value;
                RaisePropertyChanged("PositionRatioSource");
            }
        }

        /// <summary>
        /// 价格递进
        /// </summary>
        private bool _isPriceFixing;
        public bool IsPriceFixing
        {
            get { return _isPriceFixing; }
            set
            {
                _isPriceFixing = value;
                RaisePropertyChanged("IsPriceFixing");
            }
        }

        /// <summary>
        /// 价格递增
        /// </summary>
        private bool _isSequenceIncreasement;
        public bool IsSequenceIncreasement
        {
            get { return _isSequenceIncreasement; }
            set
            {
                _isSequenceIncreasement = value;
                // Choosing increasing clears any error left on the decreasing high-limit field.
                if (_isSequenceIncreasement)
                {
                    ShowError("SequencePriceHighLimit", string.Empty);
                }
                // Sets the opposite flag through its field, not its setter, so the two setters
                // never call each other; both notifications are raised by hand.
                _isSequencePrice = !_isSequenceIncreasement;
                RaisePropertyChanged("IsSequenceIncreasement");
                RaisePropertyChanged("IsSequencePrice");
            }
        }

        /// <summary>
        /// 价格递增下限
        /// </summary>
        private decimal _sequenceIncreasementLowLimit;
        public decimal SequenceIncreasementLowLimit
        {
            get { return _sequenceIncreasementLowLimit; }
            set
            {
                _sequenceIncreasementLowLimit = value;
                RaisePropertyChanged("SequenceIncreasementLowLimit");
            }
        }

        /// <summary>
        /// 价格递增上限
        /// </summary>
        private decimal _sequenceIncreasementHighLimit;
        public decimal SequenceIncreasementHighLimit
        {
            get { return _sequenceIncreasementHighLimit; }
            set
            {
                _sequenceIncreasementHighLimit = value;
                RaisePropertyChanged("SequenceIncreasementHighLimit");
            }
        }

        /// <summary>
        /// 价格递减
        /// </summary>
        private bool _isSequencePrice;
        public bool IsSequencePrice
        {
            get { return _isSequencePrice; }
            set
            {
                _isSequencePrice = value;
                // Choosing decreasing clears any error left on the increasing high-limit field.
                if (_isSequencePrice)
                {
                    ShowError("SequenceIncreasementHighLimit", string.Empty);
                }
                // Mirrors IsSequenceIncreasement: the field write avoids the other setter, and
                // both notifications follow.
                _isSequenceIncreasement = !_isSequencePrice;
                RaisePropertyChanged("IsSequencePrice");
                RaisePropertyChanged("IsSequenceIncreasement");
            }
        }

        /// <summary>
        /// 价格递减下限
        /// </summary>
        private decimal _sequencePriceLowLimit;
        public decimal SequencePriceLowLimit
        {
            get { return _sequencePriceLowLimit; }
            set
            {
                _sequencePriceLowLimit = value;
                RaisePropertyChanged("SequencePriceLowLimit");
            }
        }

        /// <summary>
        /// 价格递减上限
        /// </summary>
        private decimal _sequencePriceHighLimit;
        public decimal SequencePriceHighLimit
        {
            get { return _sequencePriceHighLimit; }
            set
            {
                _sequencePriceHighLimit = value;
                RaisePropertyChanged("SequencePriceHighLimit");
            }
        }

        /// <summary>
        /// 随机量是否可用
        /// </summary>
        private bool _isRandomQuantityEnabled;
        /// <summary>
        /// Set only from the constructor argument in this class.
        /// </summary>
        public bool IsRandomQuantityEnabled
        {
            get { return _isRandomQuantityEnabled; }
            set
            {
                _isRandomQuantityEnabled = value;
                RaisePropertyChanged("IsRandomQuantityEnabled");
            }
        }

        #endregion

        #region 命令

        /// <summary>
        /// 保存命令
        /// </summary>
        public RelayCommand SaveCommand { get; set; }

        /// <summary>
        /// 取消命令
        /// </summary>
        public RelayCommand CancelCommand { get; set; }

        #endregion

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="fixedQuantity">定量数量</param>
        public SequenceDynamicAdvancedSettingViewModel(decimal fixedQuantity, bool isRandomQuantityEnabled)
        {
            FixedQuantity = fixedQuantity;
            IsRandomQuantityEnabled = isRandomQuantityEnabled;
            // Only a default: InitSetting reassigns IsFixedCapacity from CustomSetting, so when
            // all stored modes are false no mode ends up selected.
            IsFixedCapacity = true;
            SaveCommand = new RelayCommand(DoSave);
            CancelCommand = new RelayCommand(DoCancel);
            InitSetting();
        }

        /// <summary>
        /// 用户设置
        /// </summary>
        private void InitSetting()
        {
            // The dropdown sources must exist before their SelectedValue is set below.
            PositionDepthSource = StockHelper.GetPositionDepthSource();
            PositionRatioSource = StockHelper.GetPercentSource();

            // Order matters: each mode setter clears the others only on true, so the last stored
            // mode that is true wins; stored fixed and random both true ends with random only.
            IsOrderQuantity = CustomSetting.IsOrderQuantity;
            IsFixedCapacity = CustomSetting.IsFixedCapacity;
            IsPositionRatio = CustomSetting.IsPositionRatio;
            PositionDepthSource.SelectedValue = CustomSetting.PositionDepthIndex.ToString();
            PositionRatioSource.SelectedValue = CustomSetting.PositionPercent.ToString();
            IsRandomQuantity = CustomSetting.IsRandomQuantity;

            IsPriceFixing = CustomSetting.IsPriceFixing;
            // Increasing and decreasing are assigned in turn, so the stored IsSequencePrice
            // decides both: stored true and true ends with decreasing only, stored false and false
            // ends with increasing only.
            IsSequenceIncreasement = CustomSetting.IsSequenceIncreasement;
            SequenceIncreasementLowLimit = CustomSetting.SequenceIncreasementLowLimit;
            SequenceIncreasementHighLimit = CustomSetting.SequenceIncreasementHighLimit;
            IsSequencePrice = CustomSetting.IsSequencePrice;
            SequencePriceLowLimit = CustomSetting.SequencePriceLowLimit;
            SequencePriceHighLimit = CustomSetting.SequencePriceHighLimit;
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void DoSave()
        {
            // In position-ratio mode both dropdowns need a selected value other than zero or
            // blank; otherwise the save stops with a message.
            if (IsPositionRatio)
            {
                if (PositionDepthSource.SelectedValue == "0" || PositionDepthSource.SelectedValue == "")
                {
                    WindowManager.ShowMessage("请选择盘口深度");
                    return;
                }
                if (PositionRatioSource.SelectedValue == "0" || PositionRatioSource.SelectedValue == "")
                {
                    WindowManager.ShowMessage("请选择盘口比例");
                    return;
                }
            }

            if (IsPriceFixing)
            {
                // The two flags are kept opposite, so only one of the two range checks below
                // applies.
                if (IsSequenceIncreasement)
                {
                    // Equal limits fail too: low 0.02 and high 0.02 stop the save, with the error
                    // shown on the high-limit field.
                    if (SequenceIncreasementLowLimit >= SequenceIncreasementHighLimit)
                    {
                        ShowError("SequenceIncreasementHighLimit", "结束值不能小于等于开始值");
                        return;
                    }
                }
                else
                {
                    // Clears a leftover error on the increasing high limit when decreasing is
                    // chosen.
                    RemoveError("SequenceIncreasementHighLimit");
                }
                if (IsSequencePrice)
                {
                    if (SequencePriceLowLimit >= SequencePriceHighLimit)
                    {
                        ShowError("SequencePriceHighLimit", "结束值不能小于等于开始值");
                        return;
                    }
                }
            }
            else
            {
                // With price fixing off, all four limits are stored as zero, whatever was entered.
                SequenceIncreasementLowLimit = decimal.Zero;
                SequenceIncreasementHighLimit = decimal.Zero;
                SequencePriceLowLimit = decimal.Zero;
                SequencePriceHighLimit = decimal.Zero;
            }

            // Reached only after every check passes; a failed check returns early and leaves
            // CustomSetting unchanged.
            CustomSetting.IsOrderQuantity = IsOrderQuantity;
            CustomSetting.IsFixedCapacity = IsFixedCapacity;
            CustomSetting.IsPositionRatio = IsPositionRatio;
            // Dropdown selections are converted back to numbers for storage.
            CustomSetting.PositionDepthIndex = DataConvert.ToInt32(PositionDepthSource.SelectedValue);
            CustomSetting.PositionPercent = DataConvert.ToDecimal(PositionRatioSource.SelectedValue);
            CustomSetting.IsRandomQuantity = IsRandomQuantity;

            CustomSetting.IsPriceFixing = IsPriceFixing;
            CustomSetting.IsSequenceIncreasement = IsSequenceIncreasement;
            CustomSetting.SequenceIncreasementLowLimit = SequenceIncreasementLowLimit;
            CustomSetting.SequenceIncreasementHighLimit = SequenceIncreasementHighLimit;
            CustomSetting.IsSequencePrice = IsSequencePrice;
            CustomSetting.SequencePriceLowLimit = SequencePriceLowLimit;
            CustomSetting.SequencePriceHighLimit = SequencePriceHighLimit;

            // Saving ends by closing the same window that cancel closes.
            DoCancel();
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void DoCancel()
        {
            // Closes the popup registered under this key; nothing is written to CustomSetting
            // here, so cancelling drops the dialog's edits.
            WindowManager.CloseWindow("AddSequenceDynamicSetting");
        }
    }
}
