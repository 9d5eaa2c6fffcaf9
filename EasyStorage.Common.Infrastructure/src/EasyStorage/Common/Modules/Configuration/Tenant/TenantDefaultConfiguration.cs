/*
 * Supplies fixed placeholder records for owner, warehouse, supplier, carrier and carrier service
 * type, each tied to a hard-coded Guid. The nested classes are plain property bags with no logic.
 * Every static property builds a new instance on each read. Callers can therefore change what they
 * get without affecting later reads, but two reads are never the same reference, so matching must
 * go by Id. NotSelectedCarrierServiceType reads NotSelectedCarrier to fill its CarrierId, which
 * keeps the two Guids consistent.
 */
using System;
using System.Collections.Generic;

namespace EasyStorage.Common.Modules.Configuration.Tenant {
    public static class TenantDefaultConfiguration {
        public class CountryModel {
            public string Code { get; set; }
        }
        public class WarehouseModel {
            public string Name { get; set; }           
            public string Reference { get; set; }           
            public Guid Id { get; set; }                   

            public List<WarehouseReferenceModel> WarehouseReferences { get; set; }

            public class WarehouseReferenceModel {                
                public string Name { get; set; }   
            }
        }
        public class OwnerModel {
            public string Name { get; set; }
            public string Reference { get; set; }
            public Guid Id { get; set; }            
        }
        public class SupplierModel {
            public string Name { get; set; }
            public string Code { get; set; }
            public string Reference { get; set; }
            public CountryModel Country { get; set; }
            public Guid Id { get; set; }
        }
        public class CarrierModel {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public bool IsActive { get; set; }
            public string Icon { get; set; }            
        }
        public class CarrierServiceTypeModel {
            public Guid Id { get; set; }
            public string Name { get; set; }
            public Guid CarrierId { get; set; }
            
        }
        
        /// <summary>
        /// Owner placeholder. Only Name, Reference and Id exist on OwnerModel, and all three are
        /// set.
        /// </summary>
        public static OwnerModel EmptyOwner {
            get {
                return new OwnerModel() {
                    Name = "~Właściciel Pusty",
                    Reference = "PUSTY",
                    Id = Guid.Parse("1908C5EE-453B-447B-8E4D-07ABC14077C5")
                };
            }
        }
        /// <summary>
        /// WarehouseReferences holds exactly one entry, and its Name repeats the Reference value.
        /// </summary>
        public static WarehouseModel EmptyWarehouse {
            get {
                return new WarehouseModel() {
                    Name = "~Magazyn Pusty",
                    Reference = "PUSTY",
                    Id = Guid.Parse("0743D7B6-3536-4F26-F7FB-08D548C33360"),
                    WarehouseReferences = new List<WarehouseModel.WarehouseReferenceModel>() {
                        new WarehouseModel.WarehouseReferenceModel() { Name = "PUSTY" } 
                    }
                };
            }
        }
        /// <summary>
        /// Only Country.Code is filled inside Country. The supplier's own Code property is left
        /// null.
        /// </summary>
        public static SupplierModel EmptySupplier {
            get {
                return new SupplierModel() {
                    Name = "Wewnętrzny",
                    Reference = "WEWNETRZNY",
                    Id = Guid.Parse("F3B6FD89-D059-4B30-86E6-FFB31B6DEFE9"),
                    Country = new CountryModel() {
                        Code = "PL"
                    }
                };
            }
        }

        public static CarrierModel NotSelectedCarrier {
            get {
                return new CarrierModel() {
                    Id = new Guid("584a9acd-83d3-4cb8-8611-7c694fdb2269"),
                    Name = "Nie wybrano",
                    IsActive = true,
                    Icon = "other.png"
                };
            }
        }
        /// <summary>
        /// Reading this builds a throwaway NotSelectedCarrier instance just to copy its Id into
        /// CarrierId.
        /// </summary>
        public static CarrierServiceTypeModel NotSelectedCarrierServiceType {
            get {
                return new CarrierServiceTypeModel() {
                    Id = new Guid("26037f4d-cd24-46c4-96f3-2e3d8c6bd639"),
                    Name = "Nie wybrano",
                    CarrierId = NotSelectedCarrier.Id
                };
            }
        }
    }
}
