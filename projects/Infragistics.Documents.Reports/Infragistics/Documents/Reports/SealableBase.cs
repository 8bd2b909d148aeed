/*
 * Provides the one-way sealing flag shared by report objects. Seal sets the flag and nothing here
 * clears it. VerifyNotSealed lets setters refuse changes once the flag is set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Text;

namespace Infragistics.Documents.Reports
{
	/// <summary>
	///		Base class for all sealable objects in the framework.
	/// </summary>
	public class SealableBase :ISealable
	{
		bool			isSealed;

		#region Public Methods
		#region Seal

		/// <summary>
		///		Seals the current instance of this object.
		/// </summary>
		public virtual void Seal()
		{
			this.isSealed = true;
		}

		#endregion //Seal

		#endregion //Public Methods

		#region Properties
		#region ISealable Members

		/// <summary>
		///		<see cref="ISealable.IsSealed"/>
		/// </summary>
		public bool IsSealed
		{
			get
			{
				// In debug builds, reading IsSealed on a sealed object asserts that
				// VerifyMembersSealed also reports its sealable members as sealed.
				System.Diagnostics.Debug.Assert(
					!this.isSealed ||
					this.isSealed && this.VerifyMembersSealed(),
					"Class is sealed but not all members are!");

				return this.isSealed;
			}
		}

		/// <summary>
		/// Subclasses that hold sealable members override this check, while the base has no members
		/// to check.
		/// </summary>
		internal virtual bool VerifyMembersSealed() { return true; }

		#endregion
		#endregion //Properties
		#region Methods
		#region VerifyNotSealed
		/// <summary>
		/// Mutators such as SetPixel call this first, so that a sealed object rejects edits.
		/// </summary>
		public static void VerifyNotSealed(ISealable instance)
		{
			if( instance == null )
				throw new ArgumentNullException("instance");

			if( instance.IsSealed )
				throw new InvalidOperationException(Infragistics.Shared.SR.GetString("LE_InvalidOperation_Sealed"));
		}
		#endregion //VerifyNotSealed
		#endregion //Methods
	}
}
