/*
 * Display-ready reseller details: name, five address parts, phone, email, web address and
 * description, and a lead contact name; it has one more address part than ResellerAddress's four
 * numbered lines.
 */
namespace ValmeRia.Models.iCentral.MyReseller
{
    public class MyResellerInformation
    {
        public string Name { get; set; }
        public string AddressPart1 { get; set; }
        public string AddressPart2 { get; set; }
        public string AddressPart3 { get; set; }
        public string AddressPart4 { get; set; }
        public string AddressPart5 { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string WebUrl { get; set; }
        public string WebDescription { get; set; }
        public string LeadContactName { get; set; }
    }
}
