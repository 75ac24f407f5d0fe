/*
 * Shows a source's items as one caption-styled label; MaxLines passes straight through to that
 * label.
 */
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace PERLS.Components
{
    /// <summary>
    /// The names of the tags in its source.
    /// </summary>
    public class TagsView : ContentView
    {
        /// <summary>
        /// Example: a source of "a" and "b" gives "#a  #b", and a null source clears the text. Only
        /// replacing the source rebuilds the text; items added later to the same collection are not
        /// shown.
        /// </summary>
        public static readonly BindableProperty TagSourceProperty = BindableProperty.Create(nameof(TagSource), typeof(IEnumerable), typeof(TagsView), propertyChanged: (view, oldValue, newValue) =>
            ((TagsView)view).tags.Text = newValue == null ? null : string.Join("  ", ((IEnumerable)newValue).Cast<object>().Select(tag => "#" + tag)));

        readonly Label tags = new Label();

        public TagsView()
        {
            tags.SetDynamicResource(StyleProperty, "CaptionStyle");
            Content = tags;
        }

        public IEnumerable TagSource
        {
            get => (IEnumerable)GetValue(TagSourceProperty);
            set => SetValue(TagSourceProperty, value);
        }

        public int MaxLines
        {
            get => tags.MaxLines;
            set => tags.MaxLines = value;
        }
    }
}
