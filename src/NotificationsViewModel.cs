/*
 * Turns stored notification records into display items for a notifications screen and gives the
 * screen its own copy of the app-wide cart. The constructor and every culture change run LoadData,
 * which rebuilds both lists from the records held in a field and from App.myCartList. Each
 * record's type text is mapped to a NotificationType, and its creation time is formatted in local
 * time. The current layout direction picks the English or Arabic description. Setting CartList
 * also updates CartitemCount, so the screen can bind to either one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UXDivers.Grial;
using Xamarin.Forms;

namespace draritra
{
    public class EnumList
    {
        public string Name { get; set; }
        public int Value { get; set; }
    }
    public class BrainNotification
    {
        public string NotificationDate { get; set; }
        public string Title { get; set; }      
        public string Description { get; set; }
        public string DescriptionAr { get; set; }
        public NotificationType Type { get; set; }
    }
    public class draritraNotifications
    {
        public string id { get; set; }
        public bool? deleted { get; set; }
        public DateTimeOffset createdAt { get; set; }
        public long NotificationId { get; set; }
        public string Title { get; set; }
        public string Type { get; set; }
        public string Description { get; set; }
        public long? ClientId { get; set; }
        public string DescriptionAr { get; set; }
    }
    public class NotificationsViewModel : ObservableObject
    {
        private List<BrainNotification> _myNotificationList;
        /// <summary>
        /// The source records passed to the constructor, kept so LoadData can rebuild the display
        /// list from them whenever the culture changes.
        /// </summary>
        List<draritraNotifications> notifications;
        private List<OrderItem> _cartList;
        private int _cartitemCount;
        private bool _isNoNotifications;
        public NotificationsViewModel(List<draritraNotifications> _notifications) : base(requireConcurrentAccess: true)
        {
            notifications = _notifications;
            LoadData();
        }
        public int CartitemCount
        {
            get
            {
                return _cartitemCount;
            }
            set
            {
                SetProperty(ref _cartitemCount, value);
            }
        }
        public bool IsNoNotifications
        {
            get
            {
                return _isNoNotifications;
            }
            set
            {
                SetProperty(ref _isNoNotifications, value);
            }
        }
        public List<BrainNotification> NotificationsList
        {
            get
            {
                return _myNotificationList;
            }

            set
            {
                SetProperty(ref _myNotificationList, value);
            }
        }
        /// <summary>
        /// Runs when the culture changes. The layout direction and the date's day and month names
        /// depend on the current culture, so the whole list is rebuilt.
        /// </summary>
        protected override void OnCultureChanged(CultureInfo culture)
        {
            LoadData();
        }
        public List<OrderItem> CartList
        {
            get
            {
                return _cartList;
            }
            set
            {
                // The count is taken from the incoming list and raised before CartList changes, so
                // a bound badge shows the new size by the time the list itself is replaced.
                CartitemCount = value.Count;
                SetProperty(ref _cartList, value);
            }
        }
        private void LoadData()
        {
            // Drives the empty-state view. It is set from the record count before any mapping, so
            // a record that fails to map does not change it.
            if (notifications.Count > 0)
            {
                IsNoNotifications = false;
            }
            else
            {
                IsNoNotifications = true;
            }
            // A fresh list is filled and then assigned, so each culture change replaces the bound
            // list instead of appending to the previous one, and the view gets the filled list.
            var notificationsList = new List<BrainNotification>();
            try
            {
                foreach (var notification in notifications)
                {
                    // Any type text that matches none of the five names, including null, falls
                    // back to Confirmation.
                    NotificationType notificationType = NotificationType.Confirmation;
                    if (notification.Type == "Confirmation")
                    {
                        notificationType = NotificationType.Confirmation;
                    }else 
                    if (notification.Type == "Error")
                    {
                        notificationType = NotificationType.Error;
                    }else
                    if (notification.Type == "Notification")
                    {
                        notificationType = NotificationType.Notification;
                    }else
                    if (notification.Type == "Success")
                    {
                        notificationType = NotificationType.Success;
                    }
                    else
                    if (notification.Type == "Warning")
                    {
                        notificationType = NotificationType.Warning;
                    }
                    // createdAt is shown in the device's local time.
                    DateTime dateTime = notification.createdAt.LocalDateTime;
                    // A left-to-right layout shows Description, and any other layout shows
                    // DescriptionAr. The title and date format are the same either way, and only
                    // the description text changes.
                    if(CultureSettings.LayoutDirectionService.ReadCultureLayoutDirection(CultureSettings.CultureService.CurrentCulture) == UXDivers.Grial.LayoutDirection.LeftToRight)
                    {
                        notificationsList.Add(new BrainNotification()
                        {
                            NotificationDate = dateTime.ToString("ddd dd MMMM- h:mm tt"),
                            Description = notification.Description,
                            Title = notification.Title,
                            Type = notificationType
                        });
                    }else
                    {
                        notificationsList.Add(new BrainNotification()
                        {
                            NotificationDate = dateTime.ToString("ddd dd MMMM- h:mm tt"),
                            Description = notification.DescriptionAr,
                            Title = notification.Title,
                            Type = notificationType
                        });
                    }
                }
            }
            catch
            {
            }
            // If mapping throws part way, the empty catch lets the items built before the failing
            // record still be published here.
            NotificationsList = notificationsList;
      
            List<OrderItem> shopList = new List<OrderItem>();
            // Builds a new list instance rather than sharing App.myCartList. Later additions to or
            // removals from the shared list only reach CartList when LoadData runs again.
            for (int i = 0; i < App.myCartList.Count; i++)
            {
                shopList.Add(App.myCartList[i]);
            }
            CartList = shopList;
        }
    }
}
