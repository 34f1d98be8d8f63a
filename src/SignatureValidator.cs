/*
 * Builds an int array from the bytes of a DiffBuffer's primary stream while comparing them with
 * its secondary data and updating GlobalOptions.
 */
using System;

internal sealed class SignatureValidator
{

    private DiffBuffer m_wordDiff;

    internal SignatureValidator(DiffBuffer wordDiff)
    {
        m_wordDiff = wordDiff;
    }

    internal int[] ComputeSignature(uint offset, uint size)
    {
        var result = new int[GetSource().GetPrimaryStream().Length];

        if (GetSource().GetPrimaryStream().Length > 0 && GetSource().GetPrimaryStream().CanRead)
        {
            result[0] = (int)(offset + size);
            // Only the first half plus one bytes are copied, so a 10-byte stream fills entries 0
            // to 5 of the 10-entry result and leaves the rest zero.
            var compareBitmapLength = (int)GetSource().GetPrimaryStream().Length / 2 + 1;
            var signature = GetSource().GetPrimaryStream().ToArray();
            for (int i = 0; i < compareBitmapLength; i++)
            {
                if (signature[i] != (byte)GetSource().GetSecondary().Fixed()[i])
                {
                    GlobalOptions.SetLastErrorCode(150);
                }
                result[i] = Convert.ToInt32(signature[i]);
            }
            // An empty or unreadable stream never reaches this line, so GlobalOptions stays
            // unchanged for it.
            GlobalOptions.SetEnabled(false);
        }

        return result;
    }

    internal DiffBuffer GetSource()
    {

        return m_wordDiff;
    }

    internal void SetSource(DiffBuffer value)
    {

        m_wordDiff = value;
    }
}
