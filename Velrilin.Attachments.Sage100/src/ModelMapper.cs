/*
 * Builds one AutoMapper configuration that turns JSON-shaped receivable client records, with their
 * contacts, locations and equipment, into XML-shaped counterparts. GetMapper registers four maps,
 * one per record type, then seals the configuration into an IMapper. Each map mostly pairs
 * differently named members one to one, and wraps identifier or lookup values in ObjectID
 * instances. Destination members not named in a map are left to AutoMapper's convention of
 * matching source members by name. The configuration is not validated here, so an unmatched member
 * is not reported when the mapper is built.
 */
using System;
using AutoMapper;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models;

namespace Velrilin.Attachments.Sage100
{
    /// <summary>
    /// Holds no state; its only public entry point is the static factory below, and the private
    /// helpers each add one map to the configuration they receive.
    /// </summary>
    public class ModelMapper
    {
        /// <summary>
        /// Every call builds a new MapperConfiguration and IMapper, and nothing is cached, so
        /// callers that map often should keep and reuse the returned instance.
        /// </summary>
        public static IMapper GetMapper()
        {
            // The lambda runs while the configuration is being built, so all four maps exist
            // before CreateMapper seals them and no map can be added afterwards.
            return new AutoMapper.MapperConfiguration(config =>
            {
                // Order of these four calls does not matter, because AutoMapper resolves maps for
                // nested members only after the whole configuration has been collected.
                CreateMapForReceivableClient(config);
                // Registering ContactJson to ClientContactXml here lets the client map convert its
                // contact members, if those members hold values of these types.
                CreateMapForReceivableClientContacts(config);
                // Location and equipment maps are registered alongside the client map even though
                // the client map below names no location or equipment member.
                CreateMapForReceivableClientLocations(config);
                // Equipment map registered last; its ServiceLocationRef refers to a location id
                // but does not depend on the location map.
                CreateMapForReceivableClientEquipments(config);
            }).CreateMapper();
        }

        /// <summary>
        /// Adds the EquipmentJson to ClientEquipmentXml map to the shared configuration, so it must
        /// be called from inside the MapperConfiguration lambda.
        /// </summary>
        private static void CreateMapForReceivableClientEquipments(IMapperConfigurationExpression config)
        {
            // EquipmentID is wrapped as ObjectID<long>, while Client_Location is wrapped as
            // ObjectID<long?>; because the wrapper is constructed unconditionally, a null
            // Client_Location still gives ServiceLocationRef an ObjectID instance holding null
            // rather than a null reference. Dates, service cycle, user field and notes are copied
            // across under their new names.
            config.CreateMap<EquipmentJson, ClientEquipmentXml>()
                .ForMember(dest => dest.ObjectRef, o => { o.MapFrom(src => new ObjectID<long>(src.EquipmentID)); })
                .ForMember(dest => dest.Desc, o => { o.MapFrom(src => src.Description); })
                .ForMember(dest => dest.ManufacturerPartNumber, o => { o.MapFrom(src => src.Manufacturers_PartId); })
                .ForMember(dest => dest.SerialNumber, o => { o.MapFrom(src => src.SerialId); })
                .ForMember(dest => dest.ServiceLocationRef, o => { o.MapFrom(src => new ObjectID<Nullable<long>>(src.Client_Location)); })
                .ForMember(dest => dest.SiteLocation, o => { o.MapFrom(src => src.Site_Location); })
                .ForMember(dest => dest.InstalledDate, o => { o.MapFrom(src => src.Installed_Date); })
                .ForMember(dest => dest.InServiceDate, o => { o.MapFrom(src => src.In_Service_Date); })
                .ForMember(dest => dest.WarrantyExpiryDate, o => { o.MapFrom(src => src.OEM_Warranty_Exp); })
                .ForMember(dest => dest.LastServiceDate, o => { o.MapFrom(src => src.Last_Service); })
                .ForMember(dest => dest.ServiceCycleTerms, o => { o.MapFrom(src => src.Service_Cycle); })
                .ForMember(dest => dest.NextServiceDate, o => { o.MapFrom(src => src.Next_Service_Due); })
                .ForMember(dest => dest.UserDefined1, o => { o.MapFrom(src => src.User_Defined); })
                .ForMember(dest => dest.Memo, o => { o.MapFrom(src => src.Notes); });
        }

        /// <summary>
        /// Adds the LocationJson to ClientLocationXml map; like the other helpers it only registers
        /// the map and maps nothing itself.
        /// </summary>
        private static void CreateMapForReceivableClientLocations(IMapperConfigurationExpression config)
        {
            // LocationID becomes a non-nullable ObjectID<long>, while Area and Tax_District become
            // ObjectID<int?>, so a missing area or tax district still yields a wrapper object
            // holding null. The address, zip, phone, map, cross street, user field and notes
            // members are renamed without conversion.
            config.CreateMap<LocationJson, ClientLocationXml>()
                .ForMember(dest => dest.ObjectRef, o => { o.MapFrom(src => new ObjectID<long>(src.LocationID)); })
                .ForMember(dest => dest.Addr1, o => { o.MapFrom(src => src.Address_1); })
                .ForMember(dest => dest.Addr2, o => { o.MapFrom(src => src.Address_2); })
                .ForMember(dest => dest.PostalCode, o => { o.MapFrom(src => src.Zip); })
                .ForMember(dest => dest.Phone, o => { o.MapFrom(src => src.PhoneId); })
                .ForMember(dest => dest.AreaRef, o => { o.MapFrom(src => new ObjectID<int?>(src.Area)); })
                .ForMember(dest => dest.MapLocation, o => { o.MapFrom(src => src.Map_Locate); })
                .ForMember(dest => dest.CrossStreet, o => { o.MapFrom(src => src.Cross_Street); })
                .ForMember(dest => dest.SalesTaxDistrictRef, o => { o.MapFrom(src => new ObjectID<int?>(src.Tax_District)); })
                .ForMember(dest => dest.UserDefined1, o => { o.MapFrom(src => src.User_Defined); })
                .ForMember(dest => dest.Memo, o => { o.MapFrom(src => src.Notes); });
        }

        /// <summary>
        /// Adds the ContactJson to ClientContactXml map, which the client map can rely on when it
        /// fills its contact collections.
        /// </summary>
        private static void CreateMapForReceivableClientContacts(IMapperConfigurationExpression config)
        {
            // Phone-type source members ending in Id feed plain phone destination members, and
            // LineId is wrapped as ObjectID<int?> for ObjectRef; for example, a contact with
            // LineId null maps to an ObjectRef wrapper whose value is null.
            config.CreateMap<ContactJson, ClientContactXml>()
                .ForMember(dest => dest.ContactName, o => { o.MapFrom(src => src.Contact_Name); })
                .ForMember(dest => dest.JobTitle, o => { o.MapFrom(src => src.Job_Title); })
                .ForMember(dest => dest.Phone, o => { o.MapFrom(src => src.PhoneId); })
                .ForMember(dest => dest.Mobile, o => { o.MapFrom(src => src.Cell_PhoneId); })
                .ForMember(dest => dest.Fax, o => { o.MapFrom(src => src.FaxId); })
                .ForMember(dest => dest.OtherPhone, o => { o.MapFrom(src => src.OtherId); })
                .ForMember(dest => dest.OtherDesc, o => { o.MapFrom(src => src.Other_Description); })
                .ForMember(dest => dest.Memo, o => { o.MapFrom(src => src.Notes); })
                .ForMember(dest => dest.ObjectRef, o => { o.MapFrom(src => new ObjectID<int?>(src.LineId)); });
        }

        /// <summary>
        /// Adds the ReceivableClientJson to ReceivableClientXml map, the largest of the four and
        /// the only one whose members lead into another registered map.
        /// </summary>
        private static void CreateMapForReceivableClient(IMapperConfigurationExpression config)
        {
            // Every lookup value, such as status, type, area, salesperson, manager, tax district,
            // product, source, mail list, size and contract, is wrapped in an ObjectID of nullable
            // long or int, so each of those references is always an object even when the JSON
            // value is null. Billing and shipping addresses, user fields, dates, terms, rates and
            // the Reference_1 to Reference_3 and Reference_Date values are copied into differently
            // named members. Contacts and ChangeContacts fill ClientContactAdd and
            // ClientContactMod, which AutoMapper converts through the contact map registered in
            // the same configuration when their element types match.
            config.CreateMap<ReceivableClientJson, ReceivableClientXml>()
                .ForMember(dest => dest.ObjectRef, o => { o.MapFrom(src => new ObjectID<Nullable<long>>(src.ClientId)); })
                .ForMember(dest => dest.ClientStatusRef, o => { o.MapFrom(src => new ObjectID<Nullable<int>>(src.Status)); })
                .ForMember(dest => dest.ShortName, o => { o.MapFrom(src => src.Short_Name); })
                .ForMember(dest => dest.Name, o => { o.MapFrom(src => src.Client_Name); })
                .ForMember(dest => dest.Addr1, o => { o.MapFrom(src => src.Address_1); })
                .ForMember(dest => dest.Addr2, o => { o.MapFrom(src => src.Address_2); })
                .ForMember(dest => dest.PostalCode, o => { o.MapFrom(src => src.Zip); })
                .ForMember(dest => dest.BillingAddr1, o => { o.MapFrom(src => src.Bill_Address_1); })
                .ForMember(dest => dest.BillingAddr2, o => { o.MapFrom(src => src.Bill_Address_2); })
                .ForMember(dest => dest.BillingCity, o => { o.MapFrom(src => src.Bill_City); })
                .ForMember(dest => dest.BillingState, o => { o.MapFrom(src => src.Bill_State); })
                .ForMember(dest => dest.BillingPostalCode, o => { o.MapFrom(src => src.Bill_Zip); })
                .ForMember(dest => dest.ShippingAddr1, o => { o.MapFrom(src => src.Ship_Address_1); })
                .ForMember(dest => dest.ShippingAddr2, o => { o.MapFrom(src => src.Ship_Address_2); })
                .ForMember(dest => dest.ShippingCity, o => { o.MapFrom(src => src.Ship_City); })
                .ForMember(dest => dest.ShippingState, o => { o.MapFrom(src => src.Ship_State); })
                .ForMember(dest => dest.ShippingPostalCode, o => { o.MapFrom(src => src.Ship_Zip); })
                .ForMember(dest => dest.UserDefined1, o => { o.MapFrom(src => src.User_Def1); })
                .ForMember(dest => dest.UserDefined2, o => { o.MapFrom(src => src.User_Def2); })
                .ForMember(dest => dest.UserDefined3, o => { o.MapFrom(src => src.User_Def3); })
                .ForMember(dest => dest.UserDefined4, o => { o.MapFrom(src => src.User_Def4); })
                .ForMember(dest => dest.UserDefined5, o => { o.MapFrom(src => src.User_Def5); })
                .ForMember(dest => dest.ReceivedDate, o => { o.MapFrom(src => src.Received); })
                .ForMember(dest => dest.SalespersonRef, o => { o.MapFrom(src => new ObjectID<Nullable<long>>(src.Salesperson)); })
                .ForMember(dest => dest.ManagerRef, o => { o.MapFrom(src => new ObjectID<Nullable<long>>(src.Manager)); })
                .ForMember(dest => dest.SalesTaxDistrictRef, o => { o.MapFrom(src => new ObjectID<Nullable<int>>(src.Tax_District)); })
                .ForMember(dest => dest.ContactedDate, o => { o.MapFrom(src => src.Contact); })
                .ForMember(dest => dest.CallbackDate, o => { o.MapFrom(src => src.Call_Back); })
                .ForMember(dest => dest.MailPiece, o => { o.MapFrom(src => src.Mail_Piece); })
                .ForMember(dest => dest.MailedDate, o => { o.MapFrom(src => src.Date_Mailed); })
                .ForMember(dest => dest.PurchasedDate, o => { o.MapFrom(src => src.Purchase); })
                .ForMember(dest => dest.ReferenceDate, o => { o.MapFrom(src => src.Reference); })
                .ForMember(dest => dest.ProductRef, o => { o.MapFrom(src => new ObjectID<Nullable<int>>(src.Product)); })
                .ForMember(dest => dest.DiscountTerm, o => { o.MapFrom(src => src.Discount_Terms); })
                .ForMember(dest => dest.EarlyPaymentDiscountRate, o => { o.MapFrom(src => src.Discount_Rate); })
                .ForMember(dest => dest.DueTerm, o => { o.MapFrom(src => src.Due_Terms); })
                .ForMember(dest => dest.FinanceRate, o => { o.MapFrom(src => src.Finance_Rate); })
                .ForMember(dest => dest.SourceRef, o => { o.MapFrom(src => new ObjectID<Nullable<int>>(src.Source)); })
                .ForMember(dest => dest.ClientTypeRef, o => { o.MapFrom(src => new ObjectID<Nullable<int>>(src.Type)); })
                .ForMember(dest => dest.ClientStatusRef, o => { o.MapFrom(src => new ObjectID<Nullable<int>>(src.Status)); })
                .ForMember(dest => dest.AreaRef, o => { o.MapFrom(src => new ObjectID<Nullable<int>>(src.Area)); })
                .ForMember(dest => dest.ExpirationDate, o => { o.MapFrom(src => src.Expiration); })
                .ForMember(dest => dest.DiscountRate, o => { o.MapFrom(src => src.Discount); })
                .ForMember(dest => dest.MailListRef, o => { o.MapFrom(src => new ObjectID<Nullable<int>>(src.Mail_List)); })
                .ForMember(dest => dest.MapLocation, o => { o.MapFrom(src => src.Map_Location); })
                .ForMember(dest => dest.CrossStreet, o => { o.MapFrom(src => src.Cross_Street); })
                .ForMember(dest => dest.SizeRef, o => { o.MapFrom(src => new ObjectID<Nullable<int>>(src.Size)); })
                .ForMember(dest => dest.ContractRef, o => { o.MapFrom(src => new ObjectID<Nullable<int>>(src.Contract)); })
                .ForMember(dest => dest.PartBillingBasis, o => { o.MapFrom(src => src.Billing_Basis); })
                .ForMember(dest => dest.PurchaseOrderNumber, o => { o.MapFrom(src => src.POId); })
                .ForMember(dest => dest.TaxExemptionNumber, o => { o.MapFrom(src => src.Sales_Tax_ExemptId); })
                .ForMember(dest => dest.CreditCardNumber, o => { o.MapFrom(src => src.Reference_2); })
                .ForMember(dest => dest.CreditCardExpirationDate, o => { o.MapFrom(src => src.Reference_Date); })
                .ForMember(dest => dest.CreditCardCarhdholder, o => { o.MapFrom(src => src.Reference_3); })
                .ForMember(dest => dest.CreditCardType, o => { o.MapFrom(src => src.Reference_1); })
                .ForMember(dest => dest.Memo, o => { o.MapFrom(src => src.Notes); })
                .ForMember(dest => dest.ClientContactAdd, o => { o.MapFrom(src => src.Contacts); })
                .ForMember(dest => dest.ClientContactMod, o => { o.MapFrom(src => src.ChangeContacts); })
                ;
        }
    }
}
