/*
 * Wraps one string, Field, in a WPF dependency property so it can be set from XAML or by data
 * binding; it starts as an empty string, not null.
 */
using System.Windows;

namespace XLRViewer
{
    #region FieldParam Class
    class FieldParam : DependencyObject
    {
        /// <summary>
        /// Registered under the name "Field", which must match the property wrapper below.
        /// </summary>
        public static readonly DependencyProperty FieldProperty =
            DependencyProperty.Register(
                "Field",
                typeof(string),
                typeof(FieldParam),
                new PropertyMetadata(string.Empty));

        public FieldParam()
        {
        }

        public string Field
        {
            get
            {
                return (string)this.GetValue(FieldParam.FieldProperty);
            }
            set
            {
                this.SetValue(FieldParam.FieldProperty, value);
            }
        }
    }
    #endregion

}
