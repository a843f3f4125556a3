/*
 * Persists the signed-in client's details, login flags, the cart count and a last check time as
 * key-value pairs in the store that CrossSettings.Current returns. Each property is stored under a
 * key equal to its own name. Getters fall back to a default when the key is missing: an empty
 * string, false, 0, the placeholder image name, or DateTime.MinValue. SignIn in ClientManager
 * writes most of these, and ClearAllData wipes them all at once.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace draritra
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class UserSettings
    {
        /// <summary>
        /// Resolved on every access rather than cached, so each read and write goes to whatever
        /// store CrossSettings.Current holds at that moment.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// nameof ties each stored key to its property name, so renaming a property changes its key
        /// and leaves earlier saved values unread.
        /// </summary>
        public static string UserName
        {
            get => AppSettings.GetValueOrDefault(nameof(UserName), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(UserName), value);
        }

        public static string Email
        {
            get => AppSettings.GetValueOrDefault(nameof(Email), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Email), value);
        }

        public static string Password
        {
            get => AppSettings.GetValueOrDefault(nameof(Password), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Password), value);
        }

        public static bool RememberClient
        {
            get => AppSettings.GetValueOrDefault(nameof(RememberClient), false);
            set => AppSettings.AddOrUpdateValue(nameof(RememberClient), value);
        }

        public static bool IntroShowed
        {
            get => AppSettings.GetValueOrDefault(nameof(IntroShowed), false);
            set => AppSettings.AddOrUpdateValue(nameof(IntroShowed), value);
        }

        public static bool FBLogin
        {
            get => AppSettings.GetValueOrDefault(nameof(FBLogin), false);
            set => AppSettings.AddOrUpdateValue(nameof(FBLogin), value);
        }

        public static string FBId
        {
            get => AppSettings.GetValueOrDefault(nameof(FBId), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(FBId), value);
        }

        public static int ClientId
        {
            get => AppSettings.GetValueOrDefault(nameof(ClientId), 0);
            set => AppSettings.AddOrUpdateValue(nameof(ClientId), value);
        }

        public static bool IsLoggedUser
        {
            get => AppSettings.GetValueOrDefault(nameof(IsLoggedUser), false);
            set => AppSettings.AddOrUpdateValue(nameof(IsLoggedUser), value);
        }

        public static int CartCount
        {
            get => AppSettings.GetValueOrDefault(nameof(CartCount), 0);
            set => AppSettings.AddOrUpdateValue(nameof(CartCount), value);
        }

        /// <summary>
        /// Holds the JSON of the server's ClientModel as written by SignIn; empty until it is
        /// written and again after ClearAllData.
        /// </summary>
        public static string SerializedClient
        {
            get => AppSettings.GetValueOrDefault(nameof(SerializedClient), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(SerializedClient), value);
        }

        public static string ClientImage
        {
            get => AppSettings.GetValueOrDefault(nameof(ClientImage), "userImage.png");
            set => AppSettings.AddOrUpdateValue(nameof(ClientImage), value);
        }

        public static DateTime LastCheckTime
        {
            get => AppSettings.GetValueOrDefault(nameof(LastCheckTime), default(DateTime));
            set => AppSettings.AddOrUpdateValue(nameof(LastCheckTime), value);
        }

        /// <summary>
        /// Removes every key, not only the account ones, so IntroShowed, CartCount and
        /// LastCheckTime also return to their defaults.
        /// </summary>
        public static void ClearAllData()
        {
            AppSettings.Clear();
        }
    }
}
