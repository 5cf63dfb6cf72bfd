/*
 * Wraps a Windows security identifier so it can go through .NET runtime serialization, written as
 * its SDDL string and rebuilt from that string. Implicit conversions let callers pass either type.
 * Equality, hashing and ordering all defer to the wrapped identifier, so two wrappers around equal
 * identifiers compare equal.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Principal;

namespace Cyvavo.TimeLimits.Common {
    [Serializable]
    public sealed class SecurityIdSerializable : ISerializable, IEquatable<SecurityIdSerializable>, IComparable<SecurityIdSerializable> {

        /// <summary>
        /// May be null when built from a null identifier or deserialized with no entry; GetHashCode
        /// returns 0 for that case.
        /// </summary>
        public SecurityIdentifier SecurityId { get; private set; }

        /// <summary>
        /// SecurityIdentifier parses the SDDL text, such as S-1-5-18, and rejects text that is not
        /// a valid SID.
        /// </summary>
        public SecurityIdSerializable( string sddlForm ) {
            SecurityId = new SecurityIdentifier( sddlForm );
        }

        public SecurityIdSerializable( SecurityIdentifier securityId ) {
            this.SecurityId = securityId;
        }

        public override string ToString() {
            return SecurityId.ToString();
        }

        public string Sddl => SecurityId.Value;

        public override int GetHashCode() {
            if ( SecurityId == null ) {
                return 0;
            }

            return SecurityId.GetHashCode();
        }

        public static implicit operator SecurityIdSerializable( SecurityIdentifier securityId ) {
            return new SecurityIdSerializable( securityId );
        }

        /// <summary>
        /// A null wrapper converts to a null identifier instead of throwing, so a missing wrapper
        /// can be passed where a SecurityIdentifier is expected.
        /// </summary>
        public static implicit operator SecurityIdentifier( SecurityIdSerializable securityId ) {
            if ( securityId == null ) {
                return null;
            }

            return securityId.SecurityId;
        }

        /// <summary>
        /// Pairs with GetObjectData, which writes a null identifier as no entries at all. A member
        /// count of zero therefore restores null, and otherwise the "sddlForm" entry is parsed back
        /// into an identifier.
        /// </summary>
        private SecurityIdSerializable( SerializationInfo info, StreamingContext context ) {
            if ( info.MemberCount != 0 ) {
                SecurityId = new SecurityIdentifier( info.GetString( "sddlForm" ) );
            } else {
                SecurityId = null;
            }
        }

        /// <summary>
        /// Adds the single "sddlForm" entry only when an identifier is present; its absence is what
        /// the deserialization constructor reads as null.
        /// </summary>
        public void GetObjectData( SerializationInfo info, StreamingContext context ) {
            if ( SecurityId != null ) {
                info.AddValue( "sddlForm", SecurityId.ToString() );
            }
        }

        public override bool Equals( object obj ) {
            SecurityIdSerializable other = obj as SecurityIdSerializable;
            return this == other;
        }

        public bool Equals( SecurityIdSerializable other ) {
            return this == other;
        }

        /// <summary>
        /// Two null references are equal and exactly one null is unequal; otherwise
        /// SecurityIdentifier's own operator compares the wrapped identifiers. Both Equals
        /// overloads route here, and Equals(object) turns a non-wrapper argument into null, so it
        /// is unequal to this instance.
        /// </summary>
        public static bool operator ==( SecurityIdSerializable x, SecurityIdSerializable y ) {
            bool xNull = Object.ReferenceEquals( x, null );
            bool yNull = Object.ReferenceEquals( y, null );

            if ( xNull && yNull ) {
                return true;
            }

            if ( xNull ^ yNull ) {
                return false;
            }

            return x.SecurityId == y.SecurityId;
        }

        public static bool operator !=( SecurityIdSerializable x, SecurityIdSerializable y ) {
            return !( x == y );
        }

        /// <summary>
        /// The argument goes through the implicit conversion to SecurityIdentifier, so the order is
        /// the identifier's own order.
        /// </summary>
        public int CompareTo( SecurityIdSerializable other ) {
            return this.SecurityId.CompareTo( other );
        }
    }
}
