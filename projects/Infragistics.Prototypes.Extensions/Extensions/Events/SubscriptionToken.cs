using System;

namespace Infragistics.Prototypes.Extensions.Events {
	/// <summary>
	/// Defines a token returned by <see cref="EventBase"/> upon subscribing a delegate, which can be later used to unsubscribe the delegate with the <see cref="EventBase.Unsubscribe"/> method.
	/// </summary>
	public class SubscriptionToken : IEquatable<SubscriptionToken>, IDisposable {
		/// <summary>
		/// A new Guid for each token. Equality and hashing use only this value, not the unsubscribe
		/// action.
		/// </summary>
		readonly Guid _token;

		Action<SubscriptionToken> _unsubscribeAction;

		/// <summary>
		/// Initializes a new instance of <see cref="SubscriptionToken"/> with a specified action.
		/// </summary>
		/// <param name="unsubscribeAction">The action that the <see cref="SubscriptionToken"/> should execute when disposed.</param>
		public SubscriptionToken(Action<SubscriptionToken> unsubscribeAction) {
			_unsubscribeAction = unsubscribeAction;
			_token = Guid.NewGuid();
		}

		/// <summary>
		/// Disposes a <see cref="SubscriptionToken"/>, which unsubscribes the respective event handler delegate from its event.
		/// </summary>
		public virtual void Dispose() {
			// Calling Dispose again does nothing, because the action is cleared after its first
			// run. If the action throws, it is not cleared, so a later Dispose tries again.
			if (_unsubscribeAction != null) {
				_unsubscribeAction(this);
				_unsubscribeAction = null;
			}
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Returns whether the <see cref="SubscriptionToken"/> is equal to the current <see cref="SubscriptionToken"/>.
		/// </summary>
		/// <param name="other">The <see cref="SubscriptionToken"/> to compare with the current token.</param>
		/// <returns>Whether the subscription tokens are equal.</returns>
		public bool Equals(SubscriptionToken other) {
			if (other == null) {
				return false;
			}

			// Compares the boxed Guids with object.Equals, which compares their values.
			return Equals(_token, other._token);
		}

		/// <summary>
		/// Determines whether the specified <see cref="object"/> is equal to the current <see cref="SubscriptionToken"/>.
		/// </summary>
		/// <param name="obj">The <see cref="object"/> to compare with the current object.</param>
		/// <returns>Whether the specified object is equal to the current object.</returns>
		public override bool Equals(object obj) {
			// Same reference is checked first. Otherwise a non-token or null object gives false.
			if (ReferenceEquals(this, obj)) {
				return true;
			}

			return Equals(obj as SubscriptionToken);
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current <see cref="SubscriptionToken"/>.</returns>
		public override int GetHashCode() {
			return _token.GetHashCode();
		}

	}
}
