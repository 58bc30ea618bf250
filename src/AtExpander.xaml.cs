/*
 * A header-plus-content control whose open state lives in the IsExpanded dependency property. A
 * click on the header flips that property through its CLR setter, and the setter then raises a
 * bubbling Expanded or Collapsed routed event so ancestors can react. The header and content
 * brushes are plain CLR properties, kept apart from the dependency property system.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System;
using System.Windows.Input;

namespace XLRViewer
{
    /// <summary>
    /// Interaction logic for AtExpander.xaml
    /// </summary>
    public partial class AtExpander : HeaderedContentControl
    {
        #region CONSTRUCTORS
        public AtExpander()
        {
            InitializeComponent();
        }
        #endregion CONSTRUCTORS

        #region EVENTS
        // CREATE CUSTOM ROUTED EVENT
        public static readonly RoutedEvent ExpandedEvent = EventManager.RegisterRoutedEvent(
            "Expanded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AtExpander));
        /// <summary>
        /// Both events bubble, so a handler on any ancestor element also receives them after the
        /// control raises them.
        /// </summary>
        public static readonly RoutedEvent CollapsedEvent = EventManager.RegisterRoutedEvent(
            "Collapsed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AtExpander));

        // PROVIDE CLR ACCESSOR FOR IT
        public event RoutedEventHandler Expanded
        {
            // Forwarding to AddHandler and RemoveHandler makes a CLR += or -= attach to the routed
            // event itself.
            add { AddHandler(ExpandedEvent, value); }
            remove { RemoveHandler(ExpandedEvent, value); }
        }
        public event RoutedEventHandler Collapsed
        {
            add { AddHandler(CollapsedEvent, value); }
            remove { RemoveHandler(CollapsedEvent, value); }
        }

        // These methods raise the Expanded and Collapsed events
        void RaiseExpandedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(AtExpander.ExpandedEvent);
            RaiseEvent(newEventArgs);
        }
        void RaiseCollapsedEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(AtExpander.CollapsedEvent);
            RaiseEvent(newEventArgs);
        }
        #endregion EVENTS

        #region HEADER BRUSHES

        /// <summary>
        /// The default of false means a new control starts collapsed.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(Boolean), typeof(AtExpander), new PropertyMetadata(false));

        Brush brush;
        public Brush HeaderBrush
        {
            set { brush = value; } // Header Background in non-highlighted state
            get { return (brush); }
        }
        /// <summary>
        /// These auto-properties are not dependency properties, so they cannot be binding targets
        /// and raise no change notification.
        /// </summary>
        public Brush MouseHoverHeaderBrush { set; get; } // Header Background in highlighted state 
        public Brush ContentBackgroundBrush { set; get; }  // Content Background

        #endregion HEADER BRUSHES

        #region isExpanded

        public bool IsExpanded
        {
            set 
            { 
                // The value is stored before the event is raised, so handlers read the new state.
                // Every call raises an event, even when the value is unchanged: setting true twice
                // raises Expanded twice. Bindings, styles and direct SetValue calls bypass this
                // setter and raise nothing.
                SetValue(IsExpandedProperty, value);
                if (value == true)
                    RaiseExpandedEvent();
                else
                    RaiseCollapsedEvent();
            }
            get { return ((bool)GetValue(IsExpandedProperty)); }
        }
        #endregion isExpanded

        #region EVENTS

        // A click on the header toggles the expanded state
        void HeaderBorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The toggle goes through the CLR setter, so each click raises exactly one of the two
            // events.
            IsExpanded = !IsExpanded;
        }
        #endregion EVENTS

    }
}
