/*
 * Plain data shapes for a product and its parts, with no behaviour. Item carries the product with
 * its brand names, Nation, spec values, technical specs, accessory links, rates and a nullable
 * price. ItemSpecs, ItemTechnicalSpecs, ItemsAccessory, ItemRate, Specs and Nation are the nested
 * parts. ItemModel is a flatter form with lower-camel-case names and none of the nested lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace draritra
{
    public class Item
    {
        public string IconName { get; set; }
        /// <summary>
        /// Nullable, so an item can have no brand id; the brand's names and icon sit on the item
        /// itself as strings, not in a nested object.
        /// </summary>
        public int? CompanyBrandID { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string NameAr { get; set; }
        public string DescriptionAr { get; set; }
        public Nation Nation { get; set; }
        public List<ItemSpecs> ItemSpecs { get; set; }
        /// <summary>
        /// A nullable double here but an int? in ItemModel, so a fractional count survives only in
        /// this type.
        /// </summary>
        public double? StockCount { get; set; }
        public string ModelNumber { get; set; }
        public string Code { get; set; }
        public string Power { get; set; }
        public ProductType? Type { get; set; }
        public string MetaKeys { get; set; }
        public string MetaKeysAR { get; set; }
        /// <summary>
        /// Both directions use ItemsAccessory, and each link names a parent and a child item, so
        /// the same link type can appear in either list.
        /// </summary>
        public List<ItemsAccessory> ChildAccessories { get; set; }
        public List<ItemsAccessory> ParentProduct { get; set; }
        public List<ItemRate> ItemRates { get; set; }
        public List<ItemTechnicalSpecs> ItemTechnicalSpecs { get; set; }
        public string BrandName { get; set; }
        public string BrandNameAr { get; set; }
        public string BrandIconName { get; set; }
        public double? TotalRates { get; set; }
        public int? ItemPriceId { get; set; }
        public double? ItemPrice { get; set; }
    }
    /// <summary>
    /// Flatter than Item: companyBrandID is not nullable, stockCount is an int?, and it has no
    /// lists, brand names or price.
    /// </summary>
    public class ItemModel {
        public string iconName { get; set; }
        public int companyBrandID { get; set; }
        public int? stockCount { get; set; }
        public string modelNumber { get; set; }
        public string code { get; set; }
        public string power { get; set; }
        public ProductType? type { get; set; }
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string nameAr { get; set; }
        public string descriptionAr { get; set; }
    }
    /// <summary>
    /// Ties one item to one Specs entry through ItemID and SpecsID, and the nested Specs gives the
    /// name and MeasuringUnit for Value and ValueAr.
    /// </summary>
    public class ItemSpecs {
        public string Value { get; set; }
        public string ValueAr { get; set; }
        public int SpecsID { get; set; }
        public Specs Specs { get; set; }
        public int ItemID { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// Unlike ItemSpecs, it has no ids: each value pair is tied to a TechnicalSpecType instead of a
    /// Specs entry.
    /// </summary>
    public class ItemTechnicalSpecs {
        public string Value { get; set; }
        public string ValueAr { get; set; }
        public TechnicalSpecType SpecType { get; set; }
    }
    /// <summary>
    /// Item does not nest this class; it holds a price as its own nullable ItemPriceId and
    /// ItemPrice instead.
    /// </summary>
    public class ItemPrice
    {
        public double Price { get; set; }
        public int ItemID { get; set; }
        public int Id { get; set; }
    }

    public class Specs
    {
        public string Name { get; set; }
        public string NameAr { get; set; }
        public string MeasuringUnit { get; set; }
        public int Id { get; set; }
    }

    public class Nation
    {
        public string Name { get; set; }
        public string NameAr { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// A client's rating of an item, as the server returns it inside the item.
    /// </summary>
    public class ItemRate
    {
        public int Rate { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int ClientID { get; set; }
        public int ItemID { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// The reviewer's name, the stars and the date, as a review card shows them.
        /// </summary>
        public string Name { get; set; }
        public int RateValue { get; set; }
        /// <summary>
        /// Not nullable, so if it is never set it keeps DateTime's default of 1 January of year 1
        /// rather than null.
        /// </summary>
        public DateTime RateDate { get; set; }
    }
}
