/*
 * Compares bool arrays by content, so arrays with equal length and elements count as the same key
 * in hashed collections.
 */
using System.Collections;
using System.Collections.Generic;

public class BoolArrayComparer : IEqualityComparer<bool[]> {

    #region IEqualityComparer<bool[]> Members

    public bool Equals(bool[] x, bool[] y) {
        if (x.Length != y.Length) {
            return false;
        }

        for (int i = 0; i < x.Length; i++) {
            if (x[i] != y[i]) {
                return false;
            }
        }

        return true;
    }

    public int GetHashCode(bool[] obj) {
        int result = 0;

        for (int i = 0; i < obj.Length; i++) {
            // A bool hashes to 1 for true and 0 for false, so the XOR gives the parity of true
            // entries: {true,false,true} gives 0.
            result ^= obj[i].GetHashCode();
        }

        return result;
    }

    #endregion
}
