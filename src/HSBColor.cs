/*
 * Stores a colour as hue, saturation, brightness and alpha, all in the 0–1 range, and converts to
 * and from Unity's Color. FromColor and ToColor are inverse sector formulas over six 60° hue
 * ranges. Lerp blends two colours and takes hue the short way around the colour wheel.
 */
using UnityEngine;
[System.Serializable]
public struct HSBColor {
	public float h;
	public float s;
	public float b;
	public float a;
	
	public HSBColor(float h, float s, float b, float a){
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}
	
	public HSBColor(float h, float s, float b){
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = 1f;
	}

	public HSBColor(Color col){
		HSBColor temp = FromColor(col);
		h = temp.h;
		s = temp.s;
		b = temp.b;
		a = temp.a;
	}
	
	/// <summary>
	/// Brightness is the largest channel and saturation is its spread over that maximum. For (1,
	/// 0.5, 0), red is the max, so h = 0.5 × 60 = 30° → 0.083, s = 1 and b = 1.
	/// </summary>
	public static HSBColor FromColor(Color color){
		HSBColor ret = new HSBColor(0f, 0f, 0f, color.a);

		float r = color.r;
		float g = color.g;
		float b = color.b;

		float max = Mathf.Max(r, Mathf.Max(g, b));
		
		// Black returns hue, saturation and brightness of 0, keeping only the alpha.
		if (max <= 0) {
			return ret;
		}

		float min = Mathf.Min(r, Mathf.Min(g, b));
		float dif = max - min;

		if (max > min) {
			if (g == max) {
				ret.h = (b - r) / dif * 60f + 120f;
			}
			else if (b == max) {
				ret.h = (r - g) / dif * 60f + 240f;
			}
			else if (b > g) {
				// Red is the max but blue exceeds green, so the negative term is offset by 360:
				// (1, 0, 0.5) gives −30 + 360 = 330°.
				ret.h = (g - b) / dif * 60f + 360f;
			}
			else {
				ret.h = (g - b) / dif * 60f;
			}
			if (ret.h < 0) {
				ret.h = ret.h + 360f;
			}
		}
		else {
			ret.h = 0;
		}
			
		ret.h *= 1f / 360f;
		ret.s = (dif / max) * 1f;
		ret.b = max;
		
		return ret;
	}
	
	/// <summary>
	/// Zero saturation yields grey at the brightness level. Otherwise hue picks a 60° sector; h =
	/// 0.083 (30°) gives g = 30 × 1 / 60 = 0.5, which restores (1, 0.5, 0).
	/// </summary>
	public static Color ToColor(HSBColor hsbColor){
		float r = hsbColor.b;
		float g = hsbColor.b;
		float b = hsbColor.b;
		if (hsbColor.s != 0) {
			float max = hsbColor.b;
			float dif = hsbColor.b * hsbColor.s;
			float min = hsbColor.b - dif;
			
			float h = hsbColor.h * 360f;

			if (h < 60f) {
				r = max;
				g = h * dif / 60f + min;
				b = min;
			}
			else if (h < 120f) {
				r = -(h - 120f) * dif / 60f + min;
				g = max;
				b = min;
			}
			else if (h < 180f) {
				r = min;
				g = max;
				b = (h - 120f) * dif / 60f + min;
			}
			else if (h < 240f) {
				r = min;
				g = -(h - 240f) * dif / 60f + min;
				b = max;
			}
			else if (h < 300f) {
				r = (h - 240f) * dif / 60f + min;
				g = min;
				b = max;
			}
			else if (h <= 360f) {
				r = max;
				g = min;
				b = -(h - 360f) * dif / 60 + min;
			}
			else {
				r = 0;
				g = 0;
				b = 0;
			}
		}

		return new UnityEngine.Color(Mathf.Clamp01(r),Mathf.Clamp01(g),Mathf.Clamp01(b),hsbColor.a);
	}
	
	public Color ToColor(){
		return ToColor(this);
	}
	
	public override string ToString(){
		return "H:" + h + " S:" + s + " B:" + b;
	}

	/// <summary>
	/// When one colour is black or grey, the other colour's hue is kept, so the blend does not
	/// drift through an unrelated hue.
	/// </summary>
	public static HSBColor Lerp(HSBColor a, HSBColor b, float t){
		float h,s;
		
		//check special case were a or b is grey
		if (a.b == 0){ //a == gray
			h = b.h;
			s = b.s;
		}
		else if (b.b==0){ //b == gray
			h = a.h;
			s = a.s;
		}
		else{
			if (a.s == 0){ 
				h = b.h;
			}
			else if (b.s == 0){
				h = a.h;
			}
			else{
				// works around the hue wrapping angle
				float angle = Mathf.LerpAngle (a.h * 360, b.h * 360, t);
				// LerpAngle of 350° and 10° at t = 0.5 gives 360°, which stays as h = 1; ToColor
				// maps that to red.
				while (angle < 0f)
					angle += 360f;
				while (angle > 360f)
					angle -= 360f;
				h = angle / 360f;
			}
			s = Mathf.Lerp(a.s, b.s, t);
		}
		
		return new HSBColor(h, s, Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
	}
}
