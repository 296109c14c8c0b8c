/*
 * Turns a string into another of the same length by XOR-ing each ISO-8859-1 byte with two fixed
 * constants. jied and jiad apply the same XOR in either order, so jja and jje give identical
 * output, and applying either one twice returns the input.
 */
using System.Text;

public static class CChangeStr
{
    private static byte jied(byte c)
    {
        byte b = (byte)(c ^ 192 ^ 226);
        return b;
    }

    //解密 
    private static byte jiad(byte c)
    {
        byte b = (byte)(c ^ 226 ^ 192);
        return b;
    }

    public static string jja(string str)
    {
        // ISO-8859-1 maps each character from 0 to 255 to exactly one byte, so the length is
        // preserved.
        byte[] c = Encoding.GetEncoding("ISO-8859-1").GetBytes(str);
        for (int i = 0; i < c.Length; i++)
        {
            //调用相应加密方法
            c[i] = jiad(c[i]);
        }
        string fn = Encoding.GetEncoding("ISO-8859-1").GetString(c);
        return fn;
    }

    public static string jje(string str)
    {
        byte[] c = Encoding.GetEncoding("ISO-8859-1").GetBytes(str);
        for (int i = 0; i < c.Length; i++)
        {
            //调用相应加密方法
            c[i] = jied(c[i]);
        }
        string fn = Encoding.GetEncoding("ISO-8859-1").GetString(c);
        return fn;
    }
}
