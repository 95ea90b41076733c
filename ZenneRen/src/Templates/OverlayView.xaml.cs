/*
 * Overlay with login and dismiss buttons, where each click invokes the matching public delegate
 * without a null check. Callers must therefore assign both delegates before either button is
 * pressed.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using I18NPortable;

namespace ZenneRen.Templates
{
    public partial class OverlayView : ContentView
    {
        public delegate void ClickedDelegate();

        public ClickedDelegate LoginClicked;
        public ClickedDelegate DismissClicked;

        public OverlayView()
        {
            // Must run first, because it creates loginButton and dismissButton from the XAML
            // before the handlers are attached.
            InitializeComponent();

            loginButton.Clicked += LoginButton_Clicked;
            dismissButton.Clicked += DismissButton_Clicked;
        }

        void DismissButton_Clicked(object sender, EventArgs e)
        {
            DismissClicked();
        }

        void LoginButton_Clicked(object sender, EventArgs e)
        {
            LoginClicked();
        }
    }
}
