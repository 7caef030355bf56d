using UnityEngine;
using System;

///<summary>
/// An edge inset definition used to setup UniWebView Insets. Top, left, bottom and right value can be set. 
/// UniWebView will not judge if the insets are valid or not.
///</summary>
[Serializable]
public class UniWebViewEdgeInsets
{
    /// <summary>
    /// The top value of an insets.
    /// </summary> 
    public int top;
    /// <summary>
    /// The left value of an insets.
    /// </summary>  
    public int left;
    /// <summary>
    /// The bottom value of an insets.
    /// </summary> 
    public int bottom;
    /// <summary>
    /// The right value of an insets.
    /// </summary>    
    public int right;
    /// <summary>
    /// Constructs a new UniWebViewEdgeInsets with top, left, bottom and right value.
    /// </summary>
    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;

    }
    public override int GetHashCode()
    {
        // Hashes only the sum, so (1,2,3,4) and (4,3,2,1) share a hash. Equals still tells them
        // apart.
        return (top +left +bottom +right).GetHashCode();
    }
    public override bool Equals(System.Object obj)
    {
        // Requires the exact same runtime type, not merely a compatible one.
        if (obj == null || GetType() != obj.GetType()) return false;
        UniWebViewEdgeInsets inset = (UniWebViewEdgeInsets)obj;
        return (top == inset.top && left == inset.left && bottom == inset.bottom && right == inset.right);
    }
    public static bool operator  == (UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
    {
        // Equals is called on the left operand, so the left side must not be null.
        return inset1.Equals(inset2);
    }
    public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
    {
        return !inset1.Equals(inset2);
    }
}
