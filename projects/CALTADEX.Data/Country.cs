/*
 * Declares a country entity for the Countries table and a data-contract reference type for it;
 * neither adds members of its own.
 */
using System.Windows;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
namespace CALTADEX.Data
{    
    /// <summary>
    /// Страна
    /// </summary>
    [DatabaseTable("Countries")]
    [DataContract]
    public class Country : Entity
	{
    }

    [DataContract]
	public class CountryRef : EntityRef
	{
    }
}
