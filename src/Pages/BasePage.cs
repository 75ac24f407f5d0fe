/*
 * Binds the page title and a private IsLoading property to the binding context's Title and
 * IsLoading. It mirrors IsLoading with a popup loading indicator, which is pushed when IsLoading
 * turns true and removed when it turns false. Subclasses override UsesCustomNavigationBar to hide
 * both the navigation-page bar and the Shell bar.
 */
using PERLS.Components;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PERLS.Pages
{
    /// <summary>
    /// A page titled by its view model, showing the loading indicator while the view model is loading.
    /// </summary>
    public class BasePage : ContentPage
    {
        static readonly BindableProperty IsLoadingProperty = BindableProperty.Create("IsLoading", typeof(bool), typeof(BasePage), false, propertyChanged: (page, oldValue, newValue) => ((BasePage)page).ShowLoading((bool)newValue));

        LoadingIndicatorView loadingIndicator;

        public BasePage()
        {
            this.SetBinding(IsLoadingProperty, "IsLoading");
            this.SetBinding(TitleProperty, "Title");
            NavigationPage.SetHasNavigationBar(this, !UsesCustomNavigationBar);
            Shell.SetNavBarIsVisible(this, !UsesCustomNavigationBar);
        }

        /// <summary>
        /// Read in BasePage's constructor, before any subclass constructor has run, so an override
        /// must not depend on state that the subclass sets up.
        /// </summary>
        protected virtual bool UsesCustomNavigationBar => false;

        void ShowLoading(bool loading)
        {
            if (loading)
            {
                loadingIndicator = new LoadingIndicatorView();
                PopupNavigation.Instance.PushAsync(loadingIndicator);
            }
            else if (loadingIndicator != null)
            {
                PopupNavigation.Instance.RemovePageAsync(loadingIndicator);
                loadingIndicator = null;
            }
        }
    }
}
