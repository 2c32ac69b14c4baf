// Stand-in for Xamariners.Core.Shared: Models.ModelBase, the change-notifying base of the models.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xamariners.Core.Shared.Models
{
    public abstract class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
