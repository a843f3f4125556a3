/*
 * Supplies two helpers for the product detail page: a disposable scope that shows an activity
 * indicator while work runs and hides it no sooner than two seconds after it appeared, and a
 * factory for list cells that show each item's Value as a bulleted label. The scope's constructor
 * starts the indicator and its Dispose schedules hiding, so it suits a using block around the
 * work.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace draritra
{
	public partial class ProductDetailPage : ContentPage
	{
        private class ActivityIndicatorScope : IDisposable
        {
            public ActivityIndicatorScope(ActivityIndicator indicator, bool showIndicator)
            {
                this.indicator = indicator;
                this.showIndicator = showIndicator;
                if (showIndicator)
                {
                    // The delay starts here, so even a fast operation leaves the indicator visible
                    // for two seconds.
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    // A completed task keeps the field non-null when no indicator is shown.
                    indicatorDelay = Task.FromResult(0);
                }
            }

            private void SetIndicatorActivity(bool isActive)
            {
                indicator.IsVisible = isActive;
                indicator.IsRunning = isActive;
            }

            public void Dispose()
            {
                if (showIndicator)
                {
                    // Hiding uses the synchronization context current at Dispose, so the indicator
                    // is updated on the disposing thread's context.
                    indicatorDelay.ContinueWith(t => SetIndicatorActivity(false), 
                        TaskScheduler.FromCurrentSynchronizationContext());
                }
            }

            private readonly bool showIndicator;
            private readonly ActivityIndicator indicator;
            private readonly Task indicatorDelay;
        }

        private static DataTemplate CreateValueItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = Device.Idiom == TargetIdiom.Tablet ? 18d : 14d
                };
                // For example, a Value of "Red" displays as "* Red".
                label.SetBinding(Label.TextProperty, new Binding("Value", stringFormat: "* {0}"));
                label.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                label.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10d)
                };
                grid.Children.Add(label);

                return new ViewCell { View = grid };
            });
        }
    }
}
