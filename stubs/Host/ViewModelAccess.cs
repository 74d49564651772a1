// Part of the phone stand-in: what the Host's set and tap commands do to a view model (a
// property set from text, a command run with a parameter found by a property path).
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Prism.Navigation;

namespace LMS.Host
{
    public static class ViewModelAccess
    {
        private static readonly Regex SEGMENT = new Regex(@"^(?<name>[A-Za-z_]\w*)?(?<index>\[[^\]]*\])*$");

        private static readonly Regex INDEX = new Regex(@"\[(?<key>[^\]]*)\]");

        /// <summary>
        /// The items a list on screen shows for a source, or null when none shows it: a query
        /// builds new items at each enumeration, and the user taps the ones shown.
        /// </summary>
        public static Func<IEnumerable, IList> ShownItems { get; set; }

        public static PropertyInfo FindProperty(object target, string name) =>
            target?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                  .FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);

        /// <summary>
        /// Sets a property from text: strings as they are, numbers and dates in the invariant
        /// culture, booleans, enums by name, "null".
        /// </summary>
        public static void Set(object target, PropertyInfo property, string text)
        {
            property.SetValue(target, Convert(text, property.PropertyType));
        }

        public static object Convert(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (text == "null" && (!type.IsValueType || Nullable.GetUnderlyingType(type) != null))
                return null;

            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            return TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, text);
        }

        /// <summary>
        /// Whether the text is a property path into the target: a public property name followed
        /// by indexes and further names, e.g. Items[0] or MenuItems[2].Item.
        /// </summary>
        public static bool TryEvaluatePath(object target, string path, out object value)
        {
            value = null;
            var segments = path.Split('.');
            if (!segments.All(s => SEGMENT.IsMatch(s)))
                return false;

            var first = SEGMENT.Match(segments[0]).Groups["name"].Value;
            if (FindProperty(target, first) == null)
                return false;

            value = target;
            foreach (var segment in segments)
            {
                var match = SEGMENT.Match(segment);
                var name = match.Groups["name"].Value;
                if (name.Length > 0)
                {
                    var property = value?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                    if (property == null)
                        throw new ArgumentException($"{value?.GetType().Name ?? "null"} has no property {name}");
                    value = property.GetValue(value);
                }

                foreach (Match index in INDEX.Matches(segment))
                    value = Index(value, index.Groups["key"].Value);
            }
            return true;
        }

        private static object Index(object value, string key)
        {
            switch (value)
            {
                case IDictionary dictionary:
                    return dictionary[key];
                case IList list:
                    return list[int.Parse(key, CultureInfo.InvariantCulture)];
                case IEnumerable items:
                    return (ShownItems?.Invoke(items) ?? items.Cast<object>().ToList())[int.Parse(key, CultureInfo.InvariantCulture)];
                default:
                    throw new ArgumentException($"{value?.GetType().Name ?? "null"} can't be indexed");
            }
        }

        /// <summary>
        /// The parameter type of a generic command (DelegateCommand&lt;T&gt;), else object.
        /// </summary>
        public static Type CommandParameterType(object command)
        {
            for (var type = command.GetType(); type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericArguments().Length == 1 && type.Name.StartsWith("DelegateCommand"))
                    return type.GetGenericArguments()[0];
            }
            return typeof(object);
        }

        /// <summary>
        /// The navigation service Prism gave the view model (its field or property of that type).
        /// </summary>
        public static INavigationService NavigationServiceOf(object viewModel)
        {
            for (var type = viewModel?.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(INavigationService).IsAssignableFrom(field.FieldType) && field.GetValue(viewModel) is INavigationService service)
                        return service;
                }
            }
            return null;
        }
    }
}
