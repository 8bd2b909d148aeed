/*
 * Serializable reference type for vehicle types that adds nothing to HierarchicalEntityRef.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.Windows;

namespace CALTADEX.Data
{
    [Serializable]
    [DataContract]
    public class VehicleTypeRef: HierarchicalEntityRef
    {
    }

}
