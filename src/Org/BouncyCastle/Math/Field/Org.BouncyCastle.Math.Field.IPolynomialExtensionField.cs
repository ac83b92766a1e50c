/*
 * Extension field contract that also exposes its minimal polynomial.
 */
using Org.BouncyCastle.Math.Field;

namespace Org.BouncyCastle.Math.Field
{
    public interface IPolynomialExtensionField : IExtensionField, IFiniteField
    {
        IPolynomial MinimalPolynomial { get; }

    }
}
