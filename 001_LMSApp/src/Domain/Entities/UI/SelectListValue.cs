/*
 * Represents one entry of a selectable list: display text, an arbitrary value of type T, and a
 * selected flag. Each property raises PropertyChanged only on a real change. Nothing here clears
 * the other entries when one is selected.
 */
using System;
using System.ComponentModel;

namespace LMS.App.Domain.Entities.UI
{
    public class SelectListValue<T> : INotifyPropertyChanged
    {
        private string text;
        private T value;
        private bool isSelected;

        public string Text {
            get => text;
            set
            {
                if (string.Equals(text, value, StringComparison.Ordinal)) return;

                text = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Text)));
            }
        }

        public T Value {
            // this.value names the field, because inside the setter a bare value means the
            // incoming argument.
            get => this.value;
            set
            {
                // Static object.Equals handles null and uses T's own Equals override. Two boxed
                // ints 5 compare equal, so reassigning 5 raises no event.
                if (Equals(this.value, value)) return;

                this.value = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Value)));
            }
        }

        public bool IsSelected {
            get => isSelected;
            set
            {
                if (isSelected == value) return;

                isSelected = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }


        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
