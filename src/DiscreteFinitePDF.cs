using System;
using UnityEngine;

// A Discrete Finite Probability Density Function where the weights of possible
// outcomes are defined within an array. Specific cases can be tweaked such as increasing the chance of
// selecting a specific value within the PDF. Weights are continually normalized as PDF is manipulated to prevent
// too many values becoming too little.
public class DiscreteFinitePDF
{
    // minimum possible value within function
    private int MinValue;

    // maximum possible value within function
    private int MaxValue;

    // List of non-normalized weights where array counter is value
    private float[] Weights;

    // non-normalized total weights
    private float TotalWeight;

    /// <summary>
    /// Creates a new Discrete Finite Probability Density Function.
    /// </summary>
    /// <param name="min">The smallest value that can be returned. This will represent the first element within
    /// the internal array.</param>
    /// <param name="max">The largest value that can be returned. This will represent the last element within
    /// the internal array.</param>
    /// <param name="weights">The initial starting weights for each possible value that can be returned. The length
    /// of this parameter must be equal to max-min+1.</param>
    public DiscreteFinitePDF(int min, int max, float[] weights)
    {
        if (max - min + 1 != weights.Length)
        {
            throw new ArgumentException();
        }

        MinValue = min;
        MaxValue = max;

        Weights = weights;

        CalculateTotalWeight();
    }

    /// <summary>
    /// Retrieve a random value with probabilities corresponding to the current state of the
    /// Discrete Finite Probability Density Function
    /// </summary>
    /// <returns>A value corresponding to one of the possible outcomes within the
    /// Discrete Finite Probability Density Function</returns>
    public int Sample()
    {
        var value = UnityEngine.Random.Range(0f, TotalWeight);
        var currTotal = 0f;

        for (var i = 0; i < Weights.Length; ++i)
        {
            currTotal += Weights[i];
            if (value < currTotal)
            {
                return i + MinValue;
            }
        }

        return MaxValue;
    }
    
    /// <summary>
    /// Alters the Weights within the Density Function
    /// </summary>
    /// <param name="value">The value to increase the chance of being sampled.</param>
    /// <param name="delta">The amount to alter the likelyhood. This is positive to
    /// increase said outcome and negative to decreease said outcome.</param>
    /// <param name="ripple">A deciaml amount corresponding to how much adjacent values
    /// will be affected by <paramref name="delta"/>. Since adding more weight to one
    /// possible outcome requires removal of otherwise existing possible values, we
    /// ripple the reduction amongst adjacent values. The ripple value is exponentional.
    /// <paramref name="ripple">Ripple</paramref> must be between [0,1]. Default value is
    /// None.</param>
    public void ChangeWeight(int value, float delta, float ripple = 0f)
    {
        if (value < MinValue || value > MaxValue)
        {
            throw new ArgumentException();
        }

        // Adjust weight
        var adjust = value - MinValue;
        var rpl = 0;
        while (Mathf.Abs(delta) > 0.001f)
        {
            if (adjust - rpl < 0 && adjust + rpl >= Weights.Length)
            {
                break;
            }

            if (adjust - rpl >= 0)
            {
                Weights[adjust - rpl] += delta;
            }

            if (rpl > 0 && adjust + rpl < Weights.Length)
            {
                Weights[adjust + rpl] += delta;
            }
            ++rpl;
            delta *= ripple;
        }

        CalculateTotalWeight();
    }

    // Handles negative numbers and adjusts Weights and TotalWeight.
    private void CalculateTotalWeight()
    {
        // Get minimum value
        var min = float.MaxValue;
        int i;
        for (i = 0; i < Weights.Length; ++i)
        {
            if (min > Weights[i])
            {
                min = Weights[i];
            }
        }

        // Shift over values if negative numbers are present so reduction is consistent
        TotalWeight = 0;
        for (i = 0; i < Weights.Length; ++i)
        {
            if (min < 0)
            {
                Weights[i] += Math.Abs(min);
            }
            TotalWeight += Weights[i];
        }
    }
}
