/*
 * Cryptographically strong source of random byte arrays and integers. GetRandomNumber returns
 * start when start equals end, otherwise an integer from start inclusive to end exclusive.
 */
using System.Security.Cryptography;

namespace EasyStorage.Common.Infrastructure.Random;

public class RandomNumberGeneratorService
{
    public byte[] GetBytes(int count)
    {
        var bytes = new byte[count];
        using (var rng = RandomNumberGenerator.Create())
        {
            rng.GetBytes(bytes);

            return bytes;
        }
    }

    public long GetRandomNumber(int start, int end)
    {
        if (start == end)
        {
            return start;
        }

        return RandomNumberGenerator.GetInt32(start, end);
    }
}
