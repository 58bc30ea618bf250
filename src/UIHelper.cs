/*
 * Walks the visual tree depth-first from parent and appends every element of type T to the
 * caller's list, parent first, then descendants in child order.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace XLRViewer
{
    public static class UIHelper
    {
        /// <summary>
        /// Finds all children of specified type
        /// </summary>
        public static void FindChildren<T>(DependencyObject parent, System.Collections.Generic.List<T> children) where T : class
        {
            if (parent is T)
            {
                children.Add(parent as T);
            }

            int iCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < iCount; i++)
            {
                FindChildren(VisualTreeHelper.GetChild(parent, i), children);
            }
        }
    }
}
