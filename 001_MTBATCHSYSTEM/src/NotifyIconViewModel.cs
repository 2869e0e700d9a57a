/*
 * Commands bound to the tray icon: show the main window (creating it first when no MainWindow is
 * set), hide it, and shut the application down. DelegateCommand wraps an action and an optional
 * can-run check for each of them.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace MT_BATCH_SYSTEM
{
    public class NotifyIconViewModel
    {
        /// <summary>
        /// A new command object is built on each read. It can always run: it shows the hidden
        /// window, and creates one first while no MainWindow is set.
        /// </summary>
        public ICommand ShowWindowCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CommandAction = () =>
                    {
                        if (Application.Current.MainWindow == null)
                        {
                            Application.Current.MainWindow = new MainWindow();
                        }

                        Application.Current.MainWindow.Show();
                    }
                };
            }
        }

        /// <summary>
        /// Can run only while a MainWindow is set, so the hide action never reaches a null window.
        /// </summary>
        public ICommand HideWindowCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CommandAction = () => Application.Current.MainWindow.Hide(),
                    CanExecuteFunc = () => Application.Current.MainWindow != null
                };
            }
        }

        /// <summary>
        /// Merely reading this property, before the command ever runs, clears App.notifyIcon, so
        /// OnExit then finds no icon to dispose.
        /// </summary>
        public ICommand ExitApplicationCommand
        {
            get
            {
                App.notifyIcon = null;
                return new DelegateCommand { CommandAction = () => Application.Current.Shutdown() };
            }
        }

    }
    public class DelegateCommand : ICommand
    {
        public Action CommandAction { get; set; }
        public Func<bool> CanExecuteFunc { get; set; }

        public void Execute(object parameter)
        {
            CommandAction();
        }

        public bool CanExecute(object parameter)
        {
            // With no CanExecuteFunc set, the command can always run.
            return CanExecuteFunc == null || CanExecuteFunc();
        }

        public event EventHandler CanExecuteChanged
        {
            // Forwarded to CommandManager.RequerySuggested, so WPF asks CanExecute again whenever
            // it requeries commands, such as after input or focus changes.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
