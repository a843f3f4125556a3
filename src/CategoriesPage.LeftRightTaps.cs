/*
 * Adds two tap handlers to CategoriesPage, both with empty bodies, so left and right taps do
 * nothing.
 */
using System;
using Xamarin.Forms;

namespace draritra
{
    public partial class CategoriesPage : ContentPage
    {
        private void LeftTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private void RightTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
    }
}
