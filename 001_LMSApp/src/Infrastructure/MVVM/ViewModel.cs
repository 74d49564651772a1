/*
 * Base view model for Prism pages that runs async commands with a busy flag and cooperative
 * cancellation. Async commands set IsWaiting while they run, are disabled while it is true, and
 * receive a token that OnNavigatedFrom cancels when the user leaves the page. The next token read
 * after that comes from a fresh source. While busy, OnBackButtonPressed reports the back press as
 * handled, and VmContentPage forwards that answer from the page.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.Infrastructure.MVVM
{
    public abstract class ViewModel : BindableBase, INavigatedAware
    {
        private bool _isWaiting;
        private CancellationTokenSource _cancellationToken;

        /// <summary>
        /// Raises a property change only when the value actually changes; commands built by the
        /// async CreateCommand overloads observe this property.
        /// </summary>
        public virtual bool IsWaiting
        {
            get => _isWaiting;
            set
            {
                if (_isWaiting == value) return;
                SetProperty(ref _isWaiting, value);
            }
        }

        protected CancellationToken CancellationToken
        {
            get
            {
                // A source cancelled by leaving the page is replaced, so commands started after
                // returning get a token that is not already cancelled.
                if (_cancellationToken == null || _cancellationToken.IsCancellationRequested)
                {
                    _cancellationToken = new CancellationTokenSource();
                }
                return _cancellationToken.Token;
            }
        }

        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Records this view model's class name under "vmOrigin" so the target page's view
            // model can tell where navigation came from.
            parameters.Add("vmOrigin", GetType().Name);
            _cancellationToken?.Cancel();
        }

        public virtual void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        public virtual bool OnBackButtonPressed()
        {
            // Returning true while busy marks the back press as handled, so the page stays put
            // until the running command finishes.
            return IsWaiting;
        }

        protected DelegateCommand CreateCommand(Action executeMethod, Func<bool> canExecuteMethod = null)
        {
            return canExecuteMethod == null
                ? new DelegateCommand(executeMethod)
                : new DelegateCommand(executeMethod, canExecuteMethod);
        }

        protected DelegateCommand CreateCommand(Func<CancellationToken, Task> executeMethod, Func<bool> canExecuteMethod = null)
        {
            var command = canExecuteMethod == null
                ? new DelegateCommand(DelegateCommandExecuteMethod(executeMethod), () => !IsWaiting)
                : new DelegateCommand(DelegateCommandExecuteMethod(executeMethod), () => !IsWaiting && canExecuteMethod());
            // Re-evaluates CanExecute whenever IsWaiting changes, so bound controls are disabled
            // while the command runs and enabled again afterwards.
            command.ObservesProperty(() => IsWaiting);
            return command;
        }

        protected DelegateCommand<T> CreateCommand<T>(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null)
        {
            return canExecuteMethod == null
                ? new DelegateCommand<T>(executeMethod)
                : new DelegateCommand<T>(executeMethod, canExecuteMethod);
        }

        protected DelegateCommand<T> CreateCommand<T>(Func<T, CancellationToken, Task> executeMethod, Func<T, bool> canExecuteMethod = null)
        {
            var command = canExecuteMethod == null
                ? new DelegateCommand<T>(DelegateCommandExecuteMethod(executeMethod), o => !IsWaiting)
                : new DelegateCommand<T>(DelegateCommandExecuteMethod(executeMethod), o => !IsWaiting && canExecuteMethod(o));
            command.ObservesProperty(() => IsWaiting);
            return command;
        }

        protected virtual Action DelegateCommandExecuteMethod(Func<CancellationToken, Task> executeMethod)
        {
            // Returned as an async action because DelegateCommand takes an Action; cancellation
            // ends quietly, and the finally block resets IsWaiting even when the task fails.
            return async () =>
            {
                IsWaiting = true;
                try
                {
                    // The token is read as the command starts, so it belongs to the source that
                    // the next OnNavigatedFrom will cancel.
                    await executeMethod?.Invoke(CancellationToken);
                }
                catch (OperationCanceledException) { }
                finally
                {
                    IsWaiting = false;
                }
            };
        }

        protected virtual Action<T> DelegateCommandExecuteMethod<T>(Func<T, CancellationToken, Task> executeMethod)
        {
            return async (o) =>
            {
                IsWaiting = true;
                try
                {
                    await executeMethod?.Invoke(o, CancellationToken);
                }
                catch (OperationCanceledException) { }
                finally
                {
                    IsWaiting = false;
                }
            };
        }
    }
}
