/*
 * Property attribute carrying two label strings, one for X and one for Y, both settable after
 * construction.
 */
using UnityEngine;

public class VectorLabelAttribute : PropertyAttribute
{

    #region Constructors

    public VectorLabelAttribute(string xLabel, string yLabel)
    {
        XLabel = xLabel;
        YLabel = yLabel;
    }

    #endregion Constructors

    #region Properties

    public string XLabel { get; set; }

    public string YLabel { get; set; }

    #endregion Properties
}
