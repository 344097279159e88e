/*
 * Reseller contact record as deserialized from the service's JSON: a contact's name parts and
 * title, email, phone, mobile and fax, handle and contact type, customer and reseller values,
 * maintenance expiration month, web address, email and description, avatar URL, a reseller contact
 * name and phone, and a list of addresses. Each property is matched to its camel-case JSON key
 * through JsonProperty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ValmeRia.Models.iCentral.MyReseller.DataTransferObjects
{
    public class MyReseller
    {
        [JsonProperty("salutation")]
        public string Salutation { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("middleName")]
        public string MiddleName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("suffix")]
        public string Suffix { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("emailAddress")]
        public string EmailAddress { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("mobilePhone")]
        public string MobilePhone { get; set; }

        [JsonProperty("fax")]
        public string Fax { get; set; }

        [JsonProperty("handle")]
        public string Handle { get; set; }

        [JsonProperty("contactType")]
        public string ContactType { get; set; }

        [JsonProperty("customer")]
        public string Customer { get; set; }

        /// <summary>
        /// Read as a string, so the month is not parsed into a date here.
        /// </summary>
        [JsonProperty("maintExpirationMonth")]
        public string MaintExpirationMonth { get; set; }

        [JsonProperty("reseller")]
        public string Reseller { get; set; }

        [JsonProperty("webUrl")]
        public string WebUrl { get; set; }

        [JsonProperty("webEmail")]
        public string WebEmail { get; set; }

        [JsonProperty("webDescription")]
        public string WebDescription { get; set; }

        [JsonProperty("avatarUrl")]
        public string AvatarUrl { get; set; }

        [JsonProperty("resellerContactName")]
        public string ResellerContactName { get; set; }

        [JsonProperty("resellerContactPhone")]
        public string ResellerContactPhone { get; set; }

        /// <summary>
        /// Addresses arrive as a list of ResellerAddress objects; an absent key leaves it null.
        /// </summary>
        [JsonProperty("resellerAddresses")]
        public IList<ResellerAddress> ResellerAddresses { get; set; }
    }
}
