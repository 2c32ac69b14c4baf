using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using RalraTix.Common.Validation;

namespace RalraTix.Common.Infrastructure
{
    /// <summary>
    /// Change notification plus DataAnnotations validation for view models. Each validation call
    /// clears the errors of the one before, and GetAllErrors returns the errors of the last call
    /// keyed by property name.
    /// </summary>
    public abstract class ValidatableBindableBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(((MemberExpression)propertyExpression.Body).Member.Name);
        }

        /// <summary>
        /// Stores the value and notifies only when it differs from the stored one.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Validates every annotated public property of this object, and of the values of
        /// [RecursiveValidation] properties. Errors are kept under the name of the property that
        /// failed.
        /// </summary>
        protected bool ValidateProperties()
        {
            _errors.Clear();
            ValidateObject(this);
            return _errors.Count == 0;
        }

        /// <summary>
        /// Each key is a property path whose value is the object owning its last segment, e.g.
        /// {"RankAutoCompleteViewModel.SelectedSearchResult", RankAutoCompleteViewModel}. Errors are
        /// kept under the full key, which is also the display name in messages, so a caller can swap
        /// it for a label. Each failed validator adds its message under its key.
        /// </summary>
        protected bool ValidatePropertyList(Dictionary<string, object> properties,
            Dictionary<string, string> propertiesDisplayName, List<Tuple<string, bool, string>> validators)
        {
            _errors.Clear();
            foreach (var property in properties)
            {
                var propertyInfo = property.Value.GetType().GetProperty(property.Key.Split('.').Last());
                ValidateValue(property.Value, propertyInfo, property.Key);
            }

            foreach (var validator in validators.Where(x => !x.Item2))
            {
                AddError(validator.Item1, validator.Item3);
            }

            return _errors.Count == 0;
        }

        protected Dictionary<string, List<string>> GetAllErrors()
        {
            return _errors;
        }

        private void ValidateObject(object instance)
        {
            foreach (var propertyInfo in instance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                ValidateValue(instance, propertyInfo, propertyInfo.Name);
                if (propertyInfo.IsDefined(typeof(RecursiveValidationAttribute), true))
                {
                    var value = propertyInfo.GetValue(instance);
                    if (value != null)
                    {
                        ValidateObject(value);
                    }
                }
            }
        }

        private void ValidateValue(object instance, PropertyInfo propertyInfo, string key)
        {
            var attributes = propertyInfo.GetCustomAttributes<ValidationAttribute>(true).ToList();
            if (attributes.Count == 0)
            {
                return;
            }

            var context = new ValidationContext(instance) { MemberName = propertyInfo.Name, DisplayName = key };
            var results = new List<ValidationResult>();
            if (!Validator.TryValidateValue(propertyInfo.GetValue(instance), context, results, attributes))
            {
                foreach (var result in results)
                {
                    AddError(key, result.ErrorMessage);
                }
            }
        }

        private void AddError(string key, string message)
        {
            if (!_errors.TryGetValue(key, out var messages))
            {
                messages = new List<string>();
                _errors[key] = messages;
            }

            messages.Add(message);
        }
    }
}
