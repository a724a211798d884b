/*
 * Enumerates every k-element combination of 1..n in increasing lexicographic order by
 * backtracking, storing each as a list. main resets the output, sizes a to n+1, and toHop seeds
 * a[0] before recursing.
 */
using System.Collections.Generic;
using UnityEngine;

public class ToHop
{
    int[] a = null;
    int k, n, total;
    List<ToHopOutPut> output = new List<ToHopOutPut>();

    public class ToHopOutPut
    {
        public  ToHopOutPut()
        {
            
        }
        public List<int> outputInner = new List<int>();

        public override string ToString()
        {
            string tmp = string.Empty;
            foreach (var val in outputInner)
            {
                tmp += val + ",";
            }

            return tmp;
        }
    }
    
    
    void addResult()
    {   
        ToHopOutPut combination = new ToHopOutPut();
        // Slot 0 is only a zero sentinel, so results come from slots 1..k.
        for (int i = 1; i <= k; i++)
        {
            combination.outputInner.Add(a[i]);
        }
        output.Add(combination);
    }

    void backtrack(int i)
    {   
        // Each slot starts above the previous value, keeping entries strictly increasing; the
        // bound n-k+i leaves room for later slots. For n=4, k=2, slot 1 runs 1..3 and yields six
        // combinations.
        for (int j = a[i - 1] + 1; j <= n - k + i; j++)
        {
            a[i] = j;
            if (i == k)
            {
                total += 1;
                addResult();
            }
            else
                backtrack(i + 1);
        }
    }
    void toHop()
    {   
        if ((k >= 0) && (k <= n))
        {
            a[0] = 0;
            // C(n, 0) is one empty combination.
            if (k == 0)
                addResult();
            else
                backtrack(1);
        }
        else
            Debug.Log("Loi: khong thoa dieu kien 0<=k<=n ");
    }

    public List<ToHopOutPut> main(int k, int n)
    {
        this.k = k;
        this.n = n;
        a = new int[n + 1];
        output = new List<ToHopOutPut>();
        toHop();
        return output;
    }
}
