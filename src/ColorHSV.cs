using UnityEngine;

/// <summary>
/// A colour as hue (degrees, 0 to 360), saturation, value and alpha (each 0 to 1).
/// </summary>
public struct ColorHSV {
  public float h;
  public float s;
  public float v;
  public float a;

  public ColorHSV(float h, float s, float v, float a) {
    this.h = h;
    this.s = s;
    this.v = v;
    this.a = a;
  }

  public Color ToColor() {
    // The hue picks one of six 60-degree sectors; x is the rising or falling channel inside it.
    float c = v * s;
    float hue = (h % 360f + 360f) % 360f / 60f;
    float x = c * (1 - System.Math.Abs(hue % 2 - 1));
    float m = v - c;
    switch ((int)hue) {
      case 0:  return new Color(c + m, x + m, m, a);
      case 1:  return new Color(x + m, c + m, m, a);
      case 2:  return new Color(m, c + m, x + m, a);
      case 3:  return new Color(m, x + m, c + m, a);
      case 4:  return new Color(x + m, m, c + m, a);
      default: return new Color(c + m, m, x + m, a);
    }
  }
}
