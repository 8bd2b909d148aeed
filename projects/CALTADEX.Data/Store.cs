using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace CALTADEX.Data
{
    /// <summary>
    /// Склад
    /// </summary>
    [Serializable]
    [DatabaseTable("Stores")]
    [DataContract]
    public class Store : HierarchicalEntity
    {
        /// <summary>
        /// Копирует текущий объект из другого
        /// </summary>
        /// <param name="Source">Объект-источник</param>
        public override void CopyFrom(DataObj Source)
        {
            // The address is copied into this store's own ADR instance, so references to ADR stay
            // valid.
            base.CopyFrom(Source);
            Store Src = (Store)Source;
            ADR.CopyFrom(Src.ADR);
        }

        /// <summary>
        /// Адрес склада
        /// </summary>
        [DatabaseField]
        [DataMember]
        public AddressInfo ADR = new AddressInfo();
    }

    /// <summary>
    /// Ссылка на склад.
    /// </summary>
    [Serializable]
    [DataContract]
    public class StoreRef : HierarchicalEntityRef
    {
        /// <summary>
        /// Адрес склада
        /// </summary>
        [Display(Name = "Адрес:", Description = "Адрес склада")]
        public AddressInfo ADR
        {
            // Reads through the referenced object, so the Store must be loaded.
            get { return ((Store)Object).ADR; }
        }
    }
}
