/*
 * Holds a person's name parts, identity document and phone as string properties over private
 * fields, marked for data-contract serialization and database storage. CopyFrom overwrites every
 * stored value from another instance. GetShortName builds a surname-with-initials label from the
 * name parts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace CALTADEX.Data;

[Serializable]
[DataContract]
public class PersonalData
{
	private string fFirstName;
	private string fLastName;
	private string fPatronymic;
	private string fIdentityDocument;
	private string fPhone;

	[Display(Name = "Имя:", Description = "Имя")]
	[DataMember]
	[DatabaseField(250)]
	public string FirstName
	{
		get => fFirstName;
		set => fFirstName = value;
	}

	[Display(Name = "Фамилия:", Description = "Фамилия")]
	[DataMember]
	[DatabaseField(250)]
	public string LastName
	{
		get => fLastName;
		set => fLastName = value;
	}

	/// <summary>
	/// LastNameChecked is a guarded view of LastName for input that must not be blank. A null,
	/// empty or whitespace value throws and leaves LastName unchanged. It has no DataMember or
	/// DatabaseField, so nothing extra is stored.
	/// </summary>
	[Required(AllowEmptyStrings = false)]
	[Display(Name = "Фамилия:", Description = "Фамилия")]
	public string LastNameChecked
	{
		get { return LastName; }
		set
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				throw new Exception("Не заполнена фамилия");
			}
			LastName = value;
		}
	}

	[Display(Name = "Отчество:", Description = "Отчество")]
	[DataMember]
	[DatabaseField(250)]
	public string Patronymic
	{
		get => fPatronymic;
		set => fPatronymic = value;
	}

	[Display(Name = "Паспорт:", Description = "Документ, удостоверяющий личность")]
	[DataMember]
	[DatabaseField(250)]
	public string IdentityDocument
	{
		get => fIdentityDocument;
		set => fIdentityDocument = value;
	}

	[Display(Name = "Телефон:", Description = "Контактный телефон")]
	[DataMember]
	[DatabaseField(50)]
	public string Phone
	{
		get => fPhone;
		set => fPhone = value;
	}

	public void CopyFrom(PersonalData Source)
	{
		// Source must not be null, since each property is read from it directly.
		FirstName = Source.FirstName;
		LastName = Source.LastName;
		Patronymic = Source.Patronymic;
		IdentityDocument = Source.IdentityDocument;
		Phone = Source.Phone;
	}

	public string GetShortName()
	{
		// The surname is trimmed, and the first character of each non-blank other part becomes an
		// initial: LastName " Smith ", FirstName "john" and Patronymic "paul" give "Smith J. P.".
		if(string.IsNullOrWhiteSpace(LastName)) return "";
		string Result = LastName.Trim();
		if(!string.IsNullOrWhiteSpace(FirstName))
		{
			Result += " " + FirstName[..1].ToUpper() + ".";
		}
		if(!string.IsNullOrWhiteSpace(Patronymic))
		{
			Result += " " + Patronymic[..1].ToUpper() + ".";
		}
		return Result;
	}
}
