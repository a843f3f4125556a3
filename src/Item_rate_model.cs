/*
 * A rating in lower-camel-case form, wrapped under params by OdooItemRateModel. The reply,
 * OdooItemRateModelResponseModelBase, holds under result the IsSubmitted and
 * IsSubmittedSuccessfully flags, error strings and the model. ItemRateListServiceResponse holds a
 * list of ItemRate.
 */
using System.Collections.Generic;

namespace draritra
{
    public class OdooItemRateModel
    {
        public ItemRateModel @params { get; set; }
    }
    public class ItemRateModel
    {
        public int rate { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public int clientID { get; set; }
        public int itemID { get; set; }
        /// <summary>
        /// Nullable, unlike ItemRate.Id, so a rating can be built with no id.
        /// </summary>
        public int? id { get; set; }
    }
    public class OdooItemRateModelResponseModelBase
    {
        public ItemRateModelResponseModelBase result { get; set; }
    }
    public class ItemRateModelResponseModelBase
    {
        public bool IsSubmitted { get; set; }
        public bool IsSubmittedSuccessfully { get; set; }
        public List<string> Errors { get; set; }
        public ItemRateModel Model { get; set; }
    }
    public class ItemRateListServiceResponse
    {
        public List<string> Errors { get; set; }
        public List<ItemRate> Result { get; set; }
    }
}
