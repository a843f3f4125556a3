/*
 * Plain property bags that Newtonsoft.Json maps to and from the shop service's JSON. Three shapes
 * recur: responses carrying a success flag, an Error list and a result; submission results
 * carrying IsSubmitted, IsSubmittedSuccessfully, Errors and sometimes a Model; and Odoo-prefixed
 * wrappers whose only member is named params or result. The managers in ApiServices.cs send models
 * inside a params wrapper and read the payload from a result member, so property names must keep
 * matching the keys the service sends and expects.
 */
using System;
using System.Collections.Generic;

namespace draritra
{
    /// <summary>
    /// Returned unwrapped by UnFavouriteItemAsync and DeleteOrderItemAsync. IsSubmitted and
    /// IsSubmittedSuccessfully are separate flags, and Errors may be null.
    /// </summary>
    public class BooleanResponseModelBase
    {
        public bool IsSubmitted { get; set; }

        public bool IsSubmittedSuccessfully { get; set; }

        public List<string> Errors { get; set; }
    }

    /// <summary>
    /// The wrapper form: the payload sits under a result key and has to be read from this property.
    /// </summary>
    public class OdooBooleanResponseModelBase
    {
        public BooleanResponseModelBase result { get; set; }
    }

    public class OdooStringResponseModelBase
    {
        public StringResponseModelBase result { get; set; }
    }

    /// <summary>
    /// Like BooleanResponseModelBase, plus a list of strings as the payload.
    /// </summary>
    public class StringResponseModelBase
    {
        public bool IsSubmitted { get; set; }

        public bool IsSubmittedSuccessfully { get; set; }

        public List<string> Errors { get; set; }

        public List<string> Model { get; set; }
    }

    /// <summary>
    /// Categories form a graph through Childs and Parents, and each category may carry its items,
    /// so a fully loaded category can be a large object.
    /// </summary>
    public class Category
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string NameAr { get; set; }

        public string DescriptionAr { get; set; }

        public String IconName { get; set; }

        public List<Item> ItemCategories { get; set; }

        public string GroupCode { get; set; }

        public List<Category> Childs { get; set; }

        public List<Category> Parents { get; set; }
    }

    /// <summary>
    /// Lower-case members, where CategoryDTOListServiceResponse uses Pascal case; Newtonsoft.Json
    /// matches names without regard to case when reading, so both accept the same JSON, but they
    /// write different keys.
    /// </summary>
    public class CategoryListServiceResponse
    {
        public bool success { get; set; }
        public List<Error> errors { get; set; }
        public List<Category> result { get; set; }
    }

    public class Error
    {
        public string code { get; set; }
        public string body { get; set; }
    }

    public class CategoryDTOListServiceResponse
    {
        public bool Success { get; set; }

        public List<Error> Errors { get; set; }

        public List<CategoryDTO> Result { get; set; }
    }

    /// <summary>
    /// A flat category with no item or child lists.
    /// </summary>
    public class CategoryDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string NameAr { get; set; }

        public string DescriptionAr { get; set; }
        public string IconName { get; set; }
    }

    /// <summary>
    /// The client as the service returns it. Gender is nullable here, so a missing value stays
    /// null, and the point history comes as clientPoints.
    /// </summary>
    public class Client
    {
        public int id { get; set; }

        public string firstName { get; set; }

        public string lastName { get; set; }

        public string email { get; set; }

        public string mobile { get; set; }

        public string birthDate { get; set; }
        public string hashedPassword { get; set; }

        public string imageName { get; set; }

        public string address { get; set; }

        public string faceBookID { get; set; }

        public Gender? gender { get; set; }

        public string verificationCode { get; set; }

        public string forgetPasswordCode { get; set; }

        public string invitationCode { get; set; }

        public int? cityID { get; set; }

        public List<ClientPoints> clientPoints { get; set; }
        public int? points { get; set; }

        public bool isActive { get; set; }

        public bool? isCorporate { get; set; }

        public string companyName { get; set; }

        public int? companyCategoryId { get; set; }

        public string companyCategoryName { get; set; }

        public int? noOfEmployees { get; set; }

        public int? clientTitle { get; set; }
        public int? socialMedia { get; set; }
    }

    /// <summary>
    /// The editable client sent and received in params wrappers. It adds name, phone and password,
    /// and gender is not nullable, so a missing value becomes default(Gender).
    /// </summary>
    public class ClientModel
    {
        public int id { get; set; }

        public String name { get; set; }

        public string firstName { get; set; }

        public string lastName { get; set; }

        public string email { get; set; }

        public string mobile { get; set; }

        public string phone { get; set; }

        public string birthDate { get; set; }

        public string password { get; set; }

        public string imageName { get; set; }

        public string address { get; set; }

        public string faceBookID { get; set; }

        public Gender gender { get; set; }

        public string verificationCode { get; set; }

        public string forgetPasswordCode { get; set; }

        public int? cityID { get; set; }

        public string invitationCode { get; set; }

        public int? points { get; set; }

        public bool isActive { get; set; }


        public bool? isCorporate { get; set; }

        public string companyName { get; set; }

        public int? companyCategoryId { get; set; }
        public string companyCategoryName { get; set; }

        public int? noOfEmployees { get; set; }

        public int? clientTitle { get; set; }

        public int? socialMedia { get; set; }
        public string hashedPassword { get; set; }
    }
    public class OdooClientModel
    {
        /// <summary>
        /// The @ only escapes the C# keyword; the property is named params, and that is the key
        /// written to JSON.
        /// </summary>
        public ClientModel @params { get; set; }
    }

    public class OdooClientModelResponse
    {
        public ClientModelResponseModelBase result { get; set; }
    }

    public class ClientModelResponseModelBase
    {
        public bool IsSubmitted { get; set; }

        public bool IsSubmittedSuccessfully { get; set; }

        public List<string> Errors { get; set; }


        public ClientModel Model { get; set; }
    }
    public class OdooClientLogin
    {
        public ClientLoginModel @params { get; set; }
    }
    /// <summary>
    /// Login by mobile number and password.
    /// </summary>
    public class ClientLoginModel
    {
        public string mobile { get; set; }
        public string password { get; set; }
    }
    /// <summary>
    /// The response returns a single Client, not a list.
    /// </summary>
    public class ClientServiceResponse
    {
        public bool Success { get; set; }

        public List<Error> Errors { get; set; }

        public Client Result { get; set; }

    }

    /// <summary>
    /// One points entry; a null OrderID means the entry is tied to no order.
    /// </summary>
    public class ClientPoints
    {
        public int ClientID { get; set; }

        public int? OrderID { get; set; }
        public int Points { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// Sent inside OdooChangePasswordModel; both the old and the new password travel in the body.
    /// </summary>
    public class ChangePasswordModel
    {
        public int clientId { get; set; }

        public string oldPassword { get; set; }

        public string newPassword { get; set; }
    }
    public class OdooChangePasswordModel
    {
        public ChangePasswordModel @params { get; set; }
    }

    /// <summary>
    /// Returned as is by GetAllFavourite; each favorite in result can carry the full Client and
    /// Item.
    /// </summary>
    public class ClientFavoriteListServiceResponse
    {
        public bool success { get; set; }
        public List<Error> errors { get; set; }

        public List<ClientFavorite> result { get; set; }
    }
    /// <summary>
    /// The link between one client and one item, holding both ids and optionally the objects
    /// themselves.
    /// </summary>
    public class ClientFavorite
    {
        public int ClientID { get; set; }

        public int ItemID { get; set; }

        public Client Client { get; set; }

        public Item Item { get; set; }
        public int Id { get; set; }
    }
    public class OdooClientFavoriteModel
    {
        public ClientFavoriteModel @params { get; set; }
    }

    /// <summary>
    /// What AddItemClientFavourite sends inside the params wrapper, and what comes back as Model on
    /// success.
    /// </summary>
    public class ClientFavoriteModel
    {
        public int id { get; set; }

        public int clientID { get; set; }

        public int itemID { get; set; }

        public ItemModel item { get; set; }
    }

    public class OdooClientFavoriteModelResponseModelBase
    {
        public ClientFavoriteModelResponseModelBase result { get; set; }
    }

    /// <summary>
    /// The inner result that AddItemClientFavourite takes out of the wrapper.
    /// </summary>
    public class ClientFavoriteModelResponseModelBase
    {
        public bool IsSubmitted { get; set; }

        public bool IsSubmittedSuccessfully { get; set; }

        public List<string> Errors { get; set; }

        public ClientFavoriteModel Model { get; set; }
    }
    /// <summary>
    /// Wraps a contact message in params like the other requests.
    /// </summary>
    public class OdooContactUsModel
    {
        public ContactUsModel @params { get; set; }
    }
    public class ContactUsModel
    {

        public string senderName { get; set; }
        public string senderEmail { get; set; }
        public string subject { get; set; }

        public string message { get; set; }
    }
    public class ContactUsModelResponseModelBase
    {
        public bool IsSubmitted { get; set; }

        public bool IsSubmittedSuccessfully { get; set; }

        public List<string> Errors { get; set; }
    }
    /// <summary>
    /// One key with several string values, held in an array.
    /// </summary>
    public class StringStringValuesKeyValuePair
    {
        public string Key { get; set; }

        public string[] Value { get; set; }
    }
    public class StringListResponse
    {
        public List<string> Result { get; set; }
    }
    public class StringResponse
    {
        public string Result { get; set; }
    }

    public class CompanyBrand
    {
        public string IconName { get; set; }

        public List<Item> Items { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string NameAr { get; set; }

        public string DescriptionAr { get; set; }

        public int Id { get; set; }
    }

    public class CompanyBrandListServiceResponse
    {

        public bool Success { get; set; }

        public List<Error> Errors { get; set; }

        public List<CompanyBrand> Result { get; set; }
    }

    public class CompanyBrandServiceResponse
    {

        public bool Success { get; set; }

        public List<Error> Errors { get; set; }

        public CompanyBrand Result { get; set; }
    }

    public class CompanyCategory
    {
        public string Name { get; set; }

        public string NameAr { get; set; }

        public int Id { get; set; }
    }

    public class CompanyCategoryListServiceResponse
    {
        public List<CompanyCategory> Result { get; set; }
    }

    /// <summary>
    /// A flat country entry with its name, code and ISO string.
    /// </summary>
    public class CountryCode
    {
        public string Country { get; set; }

        public string Code { get; set; }
        public string ISO { get; set; }
    }

    /// <summary>
    /// A country with its cities and calling number, each name also in Arabic.
    /// </summary>
    public class Country
    {
        public List<City> Cities { get; set; }

        public string Code { get; set; }

        public string InternationalCallingNumber { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string NameAr { get; set; }

        public string DescriptionAr { get; set; }

        public int Id { get; set; }
    }

    /// <summary>
    /// Points back to its country only by CountryID, with no navigation property.
    /// </summary>
    public class City
    {
        public int CountryID { get; set; }

        public string Name { get; set; }

        public string NameAr { get; set; }

        public int Id { get; set; }
    }
}
