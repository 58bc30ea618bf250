using System.Windows;
using System.Windows.Data;

namespace XLRViewer
{
	/// <summary>
	/// Attached property that lets a column carry a binding, for sorting by that bound member.
	/// </summary>
	public static class SortedColumnProperties
	{
		#region Dependency Properties
		/// <summary>
		/// Getter and setter follow the Get/Set naming WPF needs to use ColumnBindingMember as an
		/// attached property in XAML.
		/// </summary>
		public static BindingBase GetColumnBindingMember(DependencyObject obj)
		{
			return (BindingBase)obj.GetValue(ColumnBindingMemberProperty);
		}

		public static void SetColumnBindingMember(DependencyObject obj, BindingBase value)
		{
			obj.SetValue(ColumnBindingMemberProperty, value);
		}

		// Using a DependencyProperty as the backing store for ColumnBindingMember.  This enables animation, styling, binding, etc...
		public static DependencyProperty ColumnBindingMemberProperty =
			DependencyProperty.RegisterAttached("ColumnBindingMember", typeof(BindingBase), typeof(SortedColumnProperties));
		#endregion
	}
}
