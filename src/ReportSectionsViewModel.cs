/*
 * Builds the fixed tree of report sections offered for selection: five top-level groups, each
 * holding leaf sections whose display names come from resource strings. Every node starts checked.
 * Checking or unchecking a group pushes the same value down to all its children through the
 * IsChecked setter, and each node raises its own change notification so bound check boxes follow.
 * The selection dialog reads back only the leaf names. Those names must equal the strings the
 * Excel report compares against when turning names into section numbers, so both sides must draw
 * on the same resources.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace XLRViewer
{
    public class ReportSectionsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Root list of groups; it is replaced as a whole only through the Items setter.
        /// </summary>
        private ObservableCollection<ReportSectionItemViewModel> items;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ReportSectionsViewModel()
        {
            // Each group gets its own children collection before it is added. The dialog and the
            // IsChecked cascade treat a node whose Items stays null as a leaf. The one-argument
            // constructor leaves every node checked, so the whole report is selected when the
            // dialog opens.
            items = new ObservableCollection<ReportSectionItemViewModel>();
            ReportSectionItemViewModel item = new ReportSectionItemViewModel(Properties.Resources.IDS_OPTIONS);
            item.Items = new ObservableCollection<ReportSectionItemViewModel>();
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.LP_Options));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.XSLP_Options));
            items.Add(item);

            item = new ReportSectionItemViewModel(Properties.Resources.IDS_VARIABLES);
            item.Items = new ObservableCollection<ReportSectionItemViewModel>();
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_PURCHASES));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_SALES));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_CAPACITIES));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_PROCESS_LIMITS));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_QUALITIES));
            items.Add(item);

            item = new ReportSectionItemViewModel(Properties.Resources.IDS_EQUATIONS);
            item.Items = new ObservableCollection<ReportSectionItemViewModel>();
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_MATERIAL_BALANCES));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_UTILITY_BALANCES));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_CAPACITY_CONSTRAINTS));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_EQUALITY_ROWS));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_CONTROL_ROWS));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_RECURSION_BALANCES));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_SPECIFICATION_EQUATIONS));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_OTHER));
            items.Add(item);

            item = new ReportSectionItemViewModel(Properties.Resources.IDS_DIAGNOSTICS);
            item.Items = new ObservableCollection<ReportSectionItemViewModel>();
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_ACTIVE_VARIABLE_BOUNDS));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_LARGEST_VARIABLE_CHANGE));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_LARGEST_RESIDUALS));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_LARGEST_FEASIBILITY_SLACKS));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_LARGEST_EQUATION_SHADOW_PRICES));
            items.Add(item);

            item = new ReportSectionItemViewModel(Properties.Resources.IDS_INFEASIBILITIES);
            item.Items = new ObservableCollection<ReportSectionItemViewModel>();
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_INFEASIBLE_VARIABLES));
            item.Items.Add(new ReportSectionItemViewModel(Properties.Resources.IDS_INFEASIBLE_EQUATIONS));
            items.Add(item);
            
        }

        /// <summary>
        /// List of sections to include in the report.
        /// </summary>
        public ObservableCollection<ReportSectionItemViewModel> Items
        {
            get { return items; }
            set
            {
                // Notifies only on a new reference, so assigning the same collection raises
                // nothing. Adds and removes inside the collection are reported by the
                // ObservableCollection itself, not by this event.
                if(items != value)
                {
                    items = value;
                    this.OnPropertyChanged("Items");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raise event - property changed.
        /// </summary>
        /// <param name="p"></param>
        private void OnPropertyChanged(string p)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(p));
        }
    }

    /// <summary>
    /// One node of the section tree: a display name, a check state and an optional list of child
    /// nodes.
    /// </summary>
    public class ReportSectionItemViewModel : INotifyPropertyChanged
    {
        private string name;
        private bool isChecked;
        private ObservableCollection<ReportSectionItemViewModel> items;

        public ReportSectionItemViewModel(string name)
        {
            this.name = name;
            this.isChecked = true; // checked by default
            this.items = null;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Section name</param>
        /// <param name="isChecked">Is this section selected to be included in the report</param>
        public ReportSectionItemViewModel(string name, bool isChecked)
            : this(name)
        {
            // The chained constructor has already set the name and the default state; this
            // overrides only the check state. Items stays null until the three-argument form or
            // the setter assigns it.
            this.isChecked = isChecked;
            this.items = null;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name">Section name</param>
        /// <param name="isChecked">Is this section selected to be included in the report</param>
        /// <param name="items">List of subsections</param>
        public ReportSectionItemViewModel(string name, bool isChecked, ObservableCollection<ReportSectionItemViewModel> items)
            : this(name, isChecked)
        {
            // The caller's collection is stored by reference, so later changes the caller makes to
            // it show up in the tree.
            this.items = items;
        }

        /// <summary>
        /// Section name.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value;}
        }

        /// <summary>
        /// Set this to true if the section needs to be included in the report.
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // An equal value returns early, so nothing cascades. Example: if a group is
                // already true and its children are a mix of true and false, setting the group to
                // true again leaves them mixed; it must pass through false first to reset them
                // all.
                if(isChecked != value)
                {
                    isChecked = value;
                    // Children are set before the parent's own notification fires, and each
                    // child's setter recurses into its own children, so one assignment updates the
                    // whole subtree. A change to a child never updates its parent's state.
                    if (Items != null)
                    {
                        // Set all the subsections to the same value as the parent.
                        foreach (ReportSectionItemViewModel item in Items)
                        {
                            item.IsChecked = IsChecked;
                        }
                    }
                    this.OnPropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// List of subsections.
        /// </summary>
        public ObservableCollection<ReportSectionItemViewModel> Items
        {
            get { return items; }
            // Assigning raises no notification, so a view already bound would not see a replaced
            // list; the sections model fills Items while constructing each group.
            set { items = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string p)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(p));
        }
    }
}
