/*
 * Seven aspect modes with explicit values 0 through 6, so stored integers map to fixed entries.
 */
using UnityEngine;

public enum AspectType {
    scaleWithResolution = 0,
    keepPixelSize = 1,
    scaleHeight = 2,
    scaleWidth = 3,
    scaleHeightOnly = 4,
    scaleWidthOnly = 5,
    scaleSmart = 6,    
}
