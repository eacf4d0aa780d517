/*
 * Supplies fixed Diffie-Hellman parameters and the modular exponentiation steps of a key exchange.
 * It draws a generator from a random base, picks a random private exponent and returns g^a mod p,
 * then combines the peer's value B with that exponent as B^a mod p.
 */
using System.Numerics;
using System.Security.Cryptography;
using System.Linq;

namespace SelroTor.Encrypt
{
    public class DiffieHellman
    {
        public static BigInteger GetPNumber()
        {
            return BigInteger.Parse("7123515048168197127635368622544683492102900764470320188459148493732021829979657437039135107964439395762557737743939212301712717518469918392749868774692769");
        }

        public static BigInteger GetQNumber()
        {
            return BigInteger.Parse("76254017495901138735256517787969176943792741176844937633189239928898960209079");
        }

        public static BigInteger getGenerator(BigInteger p, BigInteger q)
        {
            RNGCryptoServiceProvider prov = new RNGCryptoServiceProvider();

            BigInteger g;
            do
            {
                byte[] bytes = new byte[64];
                prov.GetBytes(bytes);

                // Appending a zero high byte to the 64 little-endian random bytes keeps the value
                // non-negative, so it lies in 0 to 2^512 - 1.
                BigInteger a = new BigInteger(bytes.Concat(new byte[] { 0 }).ToArray());

                // The exponent (p - 1) / q uses integer division; a result of 1 cannot serve as a
                // generator, so the loop draws a new base.
                g = BigInteger.ModPow(a, (p - 1) / q, p); // BigInteger provides a modular exponentiation static method
            } while (g == 1);

            return g;
        }

        public static BigInteger getDHSemikey(BigInteger g, BigInteger p, ref BigInteger a)
        {
            RNGCryptoServiceProvider prov = new RNGCryptoServiceProvider();
            byte[] bytes = new byte[64];
            prov.GetBytes(bytes);
            // The private exponent is written back through ref so the caller can keep it for
            // getCompleteKey.
            a = new BigInteger(bytes.Concat(new byte[] { 0 }).ToArray());

            return BigInteger.ModPow(g, a, p); // Semi pub key is BigInt operation
        }

        public static BigInteger getCompleteKey(BigInteger B, BigInteger a, BigInteger p)
        {
            return BigInteger.ModPow(B, a, p); // Their complete key is also a BigInt operation
        }
    }
}
