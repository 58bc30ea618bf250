using System.Windows;
using System.Windows.Controls;
using System.Resources;
using System.Windows.Media;

namespace XLRViewer
{
    /// <summary>
    /// Need a base class for a usercontrol that is added with a grid that supports
    /// localization of resources
    /// </summary>
    public class Region : UserControl
    {
        /// <summary>
        /// Handlers are wired here, so subclasses override OnInitialized and OnLoaded instead of
        /// subscribing. Initialized is raised before Loaded.
        /// </summary>
        public Region()
        {
            this.Initialized += new System.EventHandler(this.OnInitialized);
            this.Loaded += new RoutedEventHandler(this.OnLoaded);
        }
        #region Helper Methods
        /// <summary>
        /// Searches the merged dictionaries of the content Grid first, then those of the control,
        /// matching Source exactly as written. Content must be a Grid, or the cast throws. When no
        /// dictionary matches, ResourceReferenceKeyNotFoundException is thrown.
        /// </summary>
        protected object FindResource(string xamlFile, string resourceName)
        {
            // First try and look in the containing grid.
            foreach (ResourceDictionary dictionary in ((Grid)this.Content).Resources.MergedDictionaries)
            {
                if (dictionary.Source.OriginalString == xamlFile)
                {
                    return dictionary[resourceName];
                }
            }

            // Not there, so look within the user control.
            foreach (ResourceDictionary dictionary in this.Resources.MergedDictionaries)
            {
                if (dictionary.Source.OriginalString == xamlFile)
                {
                    return dictionary[resourceName];
                }
            }
            throw new ResourceReferenceKeyNotFoundException();
        }
        #endregion
        #region Virtual Method(s)
        /// <summary>
        /// Subclasses can override this to handle the event
        /// If this was a UserControl, it would work the same way
        /// as a UserControl does when it is loaded.
        /// </summary>
        public virtual void OnInitialized(object sender, System.EventArgs e) { }

        /// <summary>
        /// Subclasses can override this to handle the event
        /// If this was a UserControl, it would work the same way
        /// as a UserControl does when it is loaded.
        /// </summary>
        public virtual void OnLoaded(object sender, RoutedEventArgs e) { }
        #endregion

        /// <summary>
        /// Helper to get a property by name that is on an object.
        /// </summary>
        protected string GetPropertyValue(string propertyName, object t)
        {
            // A null object, a missing property or a null value all give an empty string. Lookup
            // is by public property name and is case-sensitive.
            if (t == null)
            {
                return string.Empty;
            }
            var prop = t.GetType().GetProperty(propertyName);
            if (prop == null)
            {
                return string.Empty;
            }
            var retval = prop.GetValue(t, null);
            if (retval == null)
            {
                return string.Empty;
            }
            return retval.ToString();
        }

        /// <summary>
        /// Using the Visual Tree Helper iterate back up looking for
        /// the visual you need to look through.
        /// </summary>
        protected DependencyObject GetParent<T>(T type) where T : System.Type
        {
            // Starts at this control's parent and compares exact runtime types, so a subclass of
            // the wanted type does not match. Returns null when the root is reached.
            var parent = VisualTreeHelper.GetParent(this);
            while (parent != null && parent.GetType() != type)
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent;
        }
    }
}
