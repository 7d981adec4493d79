/*
 * Describes one boat power as a type, a modifier and a value. GetDescription turns these into
 * display text, and ModifyValue applies the modifier and value to a number the caller passes in.
 */
using UnityEngine;

[System.Serializable]
public class BoatPower
{
    public enum Type
    {
        None,
        Coins,
        SpinSpeed,
        Boost,
        CoinMagnet,
        Unsinkable,
        LuckyFind
    }

    public enum ValueModifier
    {
        Multiply,
        Add,
        Divide
    }

    [HideInInspector]
    public string Name;
    public Type type;
    public ValueModifier valueModifier;
    public float value = 1f;

    public string GetDescription()
    {
        string result = string.Empty;
        // Set for None, CoinMagnet, Unsinkable and LuckyFind, which have fixed text and skip the
        // modifier wording below.
        bool special = false;
        switch (type)
        {
            case Type.None:
            special = true;
            result = "Unspecified power";
            break;

            case Type.CoinMagnet:
            special = true;
            // The radius appears in the text only outside play mode.
            if (Application.isPlaying)
                result = "Coin Magnet";
            else
                result = "Coin Magnet\nRadius: " + value;
            break;

            case Type.Unsinkable:
            special = true;
            result = "Does not sink";
            break;

            case Type.LuckyFind:
            special = true;
            result = "More Lucky Finds";
            break;
        }

        // The enum prints as its member name, so Coins with Multiply and 2 reads "Multiply Coins
        // with 2".
        if (!special)
        {
            switch (valueModifier)
            {
                case ValueModifier.Multiply:
                result = "Multiply " + type + " with " + value;
                break;

                case ValueModifier.Add:
                result = "Add " + value + " " + type;
                break;

                case ValueModifier.Divide:
                result = "Divide " + type + " by " + value;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Add with value 3 turns 10 into 13. The default value of 1 leaves Multiply and Divide
    /// unchanged. Under float rules, Divide by 0 gives infinity, or NaN for 0/0.
    /// </summary>
    public float ModifyValue(float val)
    {
        switch (valueModifier)
        {
            case ValueModifier.Multiply:
            val *= value;
            break;

            case ValueModifier.Add:
            val += value;
            break;

            case ValueModifier.Divide:
            val /= value;
            break;
        }
        return val;
    }
}
