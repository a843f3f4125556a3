/*
 * Looks up a key in the application's resources and returns it as T, unwrapping an OnPlatform<T>
 * to the current platform's value; a missing key or application, or any other type, gives
 * default(T).
 */
using Xamarin.Forms;

namespace draritra
{
    public static class ResourceHelper
    {
        //Helper for getting the resource value.
        public static T FindResource<T>(string resourceKey)
        {
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(resourceKey, out var resource))
            {
                if (resource is T)
                {
                    return (T) resource;
                }
                if (resource is OnPlatform<T>)
                {
                    return (T)(OnPlatform<T>)resource;
                }
            }
            return default(T);
        }
    }
}
