/*
 * Declares a Xamarin.Forms view that carries the inputs and callbacks of an image crop, with no
 * drawing or cropping code of its own: a Source stream, the CroppedWidth and CroppedHeight of the
 * result, and the two commands Command and CancelCommand. Every value lives in a static
 * BindableProperty so that XAML or a view model can bind it, and each CLR wrapper reads or writes
 * that store. Each setter returns early on an equal value, so binding the same value back does not
 * raise a second change notification.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class ImageCropper : View
    {
        /// <summary>
        /// Defaults to 0, as CroppedHeightProperty does, until a binding or setter supplies a size.
        /// </summary>
        public static readonly BindableProperty CroppedWidthProperty =
            BindableProperty.Create(
                nameof(CroppedWidth),
                typeof(int),
                typeof(ImageCropper),
                default(int));

        public static readonly BindableProperty CroppedHeightProperty =
            BindableProperty.Create(
                nameof(CroppedHeight),
                typeof(int),
                typeof(ImageCropper),
                default(int));

        /// <summary>
        /// The stream is stored as a reference; this class neither reads, seeks nor disposes it, so
        /// its lifetime belongs to whoever assigns it.
        /// </summary>
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(
                nameof(Source),
                typeof(Stream),
                typeof(ImageCropper),
                null);

        public static readonly BindableProperty CancelCommandProperty =
            BindableProperty.Create(
                nameof(CancelCommand),
                typeof(ICommand),
                typeof(ImageCropper),
                null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                nameof(Command),
                typeof(ICommand),
                typeof(ImageCropper),
                null);


        public int CroppedWidth
        {
            get
            {
                return (int)GetValue(CroppedWidthProperty);
            }
            set
            {
                // Compares ints by value, so assigning the current number returns before SetValue
                // and OnPropertyChanged run.
                if (this.CroppedWidth.Equals(value))
                {
                    return;
                }

                SetValue(CroppedWidthProperty, value);
                OnPropertyChanged();
            }
        }

        public int CroppedHeight
        {
            get
            {
                return (int)GetValue(CroppedHeightProperty);
            }
            set
            {
                if (this.CroppedHeight.Equals(value))
                {
                    return;
                }

                SetValue(CroppedHeightProperty, value);
                OnPropertyChanged();
            }
        }

        public Stream Source
        {
            get
            {
                return (Stream)GetValue(SourceProperty);
            }
            set
            {
                // object.Equals accepts null on either side, so assigning null to an already null
                // Source is a no-op rather than an exception.
                if (object.Equals(this.Source, value))
                {
                    return;
                }

                SetValue(SourceProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return (ICommand)GetValue(CancelCommandProperty);
            }
            set
            {
                if (object.Equals(this.CancelCommand, value))
                {
                    return;
                }

                SetValue(CancelCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                if (object.Equals(this.Command, value))
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
