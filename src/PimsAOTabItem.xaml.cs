using System.Windows;
using System.Windows.Controls;

namespace XLRViewer
{
    public partial class PimsAOTabItem : ResourceDictionary
    {

        public PimsAOTabItem()
            : base()
        {
            InitializeComponent();
        }

        private void CloseButtonClicked(object sender, RoutedEventArgs e)
        {
            // The button is part of the ClosableTabItem template, so its TemplatedParent is the
            // tab being closed.
            TabItem tabItem = (((FrameworkElement)sender).TemplatedParent) as TabItem;
            (tabItem.Parent as TabControl).Items.Remove(tabItem);

            // The tab's Tag must hold a ListView. That list's Tag and selection are reset once its
            // tab is removed.
            ListView lview = tabItem.Tag as ListView;
            lview.Tag = null;
            lview.SelectedIndex = -1;

            // Do not dispose it because we are using tabItem.Content 
            // already, which is pointing to a visual tree for which bindings might have a 
            // reference to properties of that visual tree. 

            // Instead, clear/reset visual tree that we are using. In this case,
            // we are using grid, so the partial way of clearing the tree is to reset it.
            UserControl s = tabItem.Content as UserControl;
            if (s != null)
            {
                // Only a child named myGrid is emptied; any other content is left as it is.
                Grid g = s.FindName("myGrid") as Grid;
                if (g != null)
                {
                    g.Children.Clear();
                }
            }
        }
    }
}
