using System;

namespace draritra {
    /// <summary>
    /// Numbered values are carried as a short; changing a number changes what the server reads for
    /// stored records.
    /// </summary>
    [System.Serializable]
    [Flags]
    public enum RecordStatus : short {
        Enabled = 0,
        Disabled = 1,
        Deleted = 2,
        /// <summary>
        /// Values here are sequential, not single bits, so testing with HasFlag can match more than
        /// one state.
        /// </summary>
        Blocked = 3,
        ClientCancel = 4,
        AdminCancel = 5
    }

    [System.Serializable]
    [Flags]
    public enum MetricType : short {
        ml = 1,
        cm = 2,
        Number = 3
    }

    [System.Serializable]
    [Flags]
    public enum NoOfEmployees : int {
        _1To10 = 1,
        _11To50 = 2,
        _51To100 = 3,
        _100ToMore = 4
    }

    public enum Gender {
        Male = 1,
        Female = 2
    }

    public enum NotificationType {
        Confirmation = 0,
        Notification = 1,
        Success = 2,
        Error = 3,
        Warning = 4
    }

    /// <summary>
    /// Members take implicit numbers from 0 in declaration order, so inserting or reordering one
    /// shifts every later value.
    /// </summary>
    [System.Serializable]
    [Flags]
    public enum OrderStatus : short {
        /// <summary>
        /// When user select shopping cart, but didn't proceed it. it is cart until this time.
        /// </summary>
        NotSubmitted,
        /// <summary>
        /// the user submitted but not confirmed yet from the admin
        /// </summary>
        Submitted,
        /// <summary>
        /// The admin Confirmed the submit and rejiected or edit some details if the client submitted wrong information
        /// </summary>
        Confirmed,
        /// <summary>
        /// The item out the warehouse and in the way of deliver to the client address.
        /// </summary>
        InShipping,
        /// <summary>
        /// The item arrived from the company with up to 5 hours such as conformation of the brandname
        /// </summary>
        Shipped,
        /// <summary>
        /// Product arrived to the user
        /// </summary>
        Delivered,
        /// <summary>
        /// user request an item
        /// </summary>
        Request
    }

    /// <summary>
    /// Numbers start at 1, so a default of 0 matches no method.
    /// </summary>
    [System.Serializable]
    [Flags]
    public enum Payment : short {
        Cash = 1,
        CrediteCard = 2,
        BankTransfer = 3,
        Vlau = 4
    }

    [System.Serializable]
    [Flags]
    public enum ProductType : short {
        Product = 1,
        Accessories = 2
    }

    [System.Serializable]
    [Flags]
    public enum SocialMedia : int {
        Search_Engine = 1,
        Radio = 2,
        TV = 3,
        Facebook = 4,
        You_Tube = 5,
        Instagram = 6,
        Word_of_Mouth = 7,
        Other = 8
    }

    [Flags]
    public enum TechnicalSpecType : short {
        Feature = 1,
        Benefit = 2,
        MoreInfo = 3
    }

    /// <summary>
    /// Decides whether a voucher value is read as a fixed amount or as a percentage.
    /// </summary>
    [System.Serializable]
    [Flags]
    public enum VoucherType : short {
        Amount = 1,
        Percentage = 2
    }
}
