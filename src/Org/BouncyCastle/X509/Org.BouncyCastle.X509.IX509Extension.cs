using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Utilities.Collections;

namespace Org.BouncyCastle.X509
{
    /// <summary>
    /// Read access to the extensions of an X.509 structure, split by criticality.
    /// </summary>
    public interface IX509Extension
    {
        //
        // Summary:
        //     Get the critical extension OIDs for this X.509 extension.
        //
        // Returns:
        //     a Org.BouncyCastle.Utilities.ISet
        ISet GetCriticalExtensionOids();

        //
        // Summary:
        //     Get the non-critical extension OIDs for this X.509 certificate extension.
        //
        // Returns:
        //     a Org.BouncyCastle.Utilities.ISet
        ISet GetNonCriticalExtensionOids();

        //
        // Summary:
        //     Get the value of a given extension.
        //
        // Parameters:
        //   oid:
        //     the object identifier of the extension of interest.
        //
        // Returns:
        //     an Org.BouncyCastle.Asn1.Asn1OctetString instance, null if the extension is
        //     not present.
        [System.Obsolete("Use version taking a DerObjectIdentifier instead")]
        Asn1OctetString GetExtensionValue(string oid);

        //
        // Summary:
        //     Get the value of a given extension.
        //
        // Parameters:
        //   oid:
        //     the object identifier of the extension of interest.
        //
        // Returns:
        //     an Org.BouncyCastle.Asn1.Asn1OctetString instance, null if the extension is
        //     not present.
        Asn1OctetString GetExtensionValue(DerObjectIdentifier oid);
    }
}
