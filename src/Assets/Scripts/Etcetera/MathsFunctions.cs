using UnityEngine;

public class MathsFunctions
{
    /// <summary>
    /// modulo replacement
    /// fixes C#'s problem with modding negative numbers
    /// </summary>
    public static int mod(int x, int m)
    {
        // C# % keeps the sign of x, so mod(-1, 4) turns -1 into 3. Assumes m > 0.
        int r = x % m;
        return r < 0 ? r + m : r;
    }
}
