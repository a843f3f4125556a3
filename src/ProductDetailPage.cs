/*
 * Holds data templates for a Xamarin.Forms page; each one builds a new item view on demand.
 */
using Xamarin.Forms;

namespace draritra 
{
	public partial class ProductDetailPage : ContentPage
	{
		readonly DataTemplate productCardTemplate = new DataTemplate(() => new ProductCardItemTemplate());

		/// <summary>
		/// A separate template instance that builds the same card view as the one above.
		/// </summary>
		readonly DataTemplate otherProductCardTemplate = new DataTemplate(() => new ProductCardItemTemplate());

		readonly DataTemplate reviewTemplate = new DataTemplate(() => new ReviewItemTemplate());
	}
}
