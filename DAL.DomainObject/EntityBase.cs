/*
 * Keeps each property's value in a dictionary keyed by the caller's member name, and Set raises
 * PropertyChanged only when the new value differs from what Get returns. One subscriber list is
 * shared by the event accessors and the helper methods. Validate stores a snapshot of the
 * data-annotation errors for GetErrors, while IsValid re-validates on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DAL.DomainObject
{
    /// <summary>
    /// Shared behaviour of the data classes: PropertyChanged raised only when a value really
    /// changes, handler bookkeeping, and validation of the rules marked on the properties.
    /// </summary>
    public abstract class EntityBase : INotifyPropertyChanged
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly List<PropertyChangedEventHandler> handlers = new List<PropertyChangedEventHandler>();
        List<ValidationResult> errors = new List<ValidationResult>();

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { handlers.Add(value); }
            remove { handlers.Remove(value); }
        }

        protected T Get<T>([CallerMemberName] string name = null)
        {
            object value;
            return values.TryGetValue(name, out value) ? (T)value : default(T);
        }

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            // An unset property reads as default(T), so setting null, false or 0 on it stores
            // nothing and raises no event.
            if (Equals(Get<T>(name), value))
                return;
            values[name] = value;
            // Iterates a copy, so a handler that adds or removes subscribers doesn't break the
            // loop.
            foreach (var handler in handlers.ToList())
                handler(this, new PropertyChangedEventArgs(name));
        }

        public void AddEventHandlerPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (!handlers.Contains(handler))
                handlers.Add(handler);
        }

        /// <summary>
        /// This also drops handlers that were added through the event's add accessor.
        /// </summary>
        public void RemoveEventHandlerPropertyChanged()
        {
            handlers.Clear();
        }

        #region Validation
        List<ValidationResult> Check()
        {
            var results = new List<ValidationResult>();
            // Passing true checks every validation attribute, not just Required.
            Validator.TryValidateObject(this, new ValidationContext(this, null, null), results, true);
            return results;
        }

        public void Validate()
        {
            errors = Check();
        }

        public bool IsValid
        {
            get { return Check().Count == 0; }
        }

        public string GetErrors()
        {
            return String.Join(Environment.NewLine, errors.Select(e => e.ErrorMessage));
        }
        #endregion
    }
}
