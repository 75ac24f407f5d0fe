/*
 * Tile view built on ItemView; IsJoinable is a bindable property, so bindings can set it one way
 * from source to tile.
 */
using System;
using Xamarin.Forms;

namespace PERLS.Components
{
	public partial class GroupTile : ItemView
	{
		public static readonly BindableProperty IsJoinableProperty =
			BindableProperty.Create(
				propertyName: "IsJoinable",
				returnType: typeof(Boolean),
				declaringType: typeof(GroupTile),
				defaultValue: null,
				defaultBindingMode: BindingMode.OneWay);

		public Boolean IsJoinable
		{
			get { return (Boolean)GetValue(IsJoinableProperty); }
			set { SetValue(IsJoinableProperty, value); }
		}

		public GroupTile()
		{
			// Builds the child elements declared in the paired XAML markup.
			InitializeComponent();
		}
	}
}
