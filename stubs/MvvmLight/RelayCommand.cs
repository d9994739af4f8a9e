// 代替 MvvmLight 的 GalaSoft.MvvmLight.Command.RelayCommand、RelayCommand<T>：只有 DynamicTrade 调用的成员
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Command
{
    /// <summary>
    /// 执行无参委托的命令
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action _execute;

        /// <summary>
        /// A null action is stored without a check in this stub, unlike MvvmLight, which throws
        /// ArgumentNullException.
        /// </summary>
        public RelayCommand(Action execute) { _execute = execute; }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) { return true; }

        public void Execute(object parameter) { _execute(); }
    }

    /// <summary>
    /// 执行带参委托的命令
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;

        public RelayCommand(Action<T> execute) { _execute = execute; }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) { return true; }

        public void Execute(object parameter) { _execute((T)parameter); }
    }
}
