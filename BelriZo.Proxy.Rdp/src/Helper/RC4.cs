/*
 * Implements the RC4 stream cipher. The constructor runs the key schedule that shuffles s. Each
 * Encode or Decode call XORs the input bytes with keystream bytes drawn from the shared x, y and s
 * state. So decoding works only when the calls match the encoding side's order and byte counts.
 */
namespace BelriZo.Proxy.Rdp.Helper
{
    using System.Linq;
    
  public class RC4
  {
      private int x;
      private int y;
      private readonly byte[] s = new byte[256];

    public RC4(byte[] key)
    {
      Init(key);
    }

    private void Init(byte[] key)
    {
      int length = key.Length;
      int index;

      for (index = 0; index < 256; index++)
        this.s[index] = (byte) index;

      int rand = 0;

      for (int index1 = 0; index1 < 256; index1++)
      {
        // The key repeats cyclically, so an empty key makes index1 % length divide by zero.
        rand = (rand + s[index1] + key[index1 % length]) % 256;
          s.Swap(index1 ,rand);
      }
    }

    public byte[] Encode(byte[] src)
    {
      return Encode(src, src.Length);
    }

    public byte[] Encode(byte[] dataB, int size)
    {
      // Take clamps size to the array length, so a larger size encodes the whole buffer.
      byte[] src = dataB.Take(size).ToArray();
      byte[] target = new byte[src.Length];

      for (int index = 0; index < src.Length; ++index)
        target[index] = (byte) ((uint) src[index] ^ KeyItem());
      return target;
    }

    public byte[] Decode(byte[] src)
    {
      return Decode(src, src.Length);
    }

    public byte[] Decode(byte[] dataB, int size)
    {
      // XOR with the same keystream is its own inverse, so decoding reuses Encode.
      return Encode(dataB,size);
    }

    private byte KeyItem()
    {
      this.x = (this.x + 1) % 256;
      this.y = (this.y + (int) this.s[this.x]) % 256;
      s.Swap(x, y);

      byte key = s[(s[x] + s[y]) % 256];

      return key;
    }
  }
    internal static class SwapExt
    {
        public static void Swap<T>(this T[] array, int index1, int index2)
        {
            T tmp = array[index1];
            array[index1] = array[index2];
            array[index2] = tmp;
        }
    }
}
