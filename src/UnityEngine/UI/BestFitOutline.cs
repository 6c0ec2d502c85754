/*
 * Outline text effect whose offset shrinks with best-fit font sizing. It runs ApplyShadow four
 * times at the four diagonal offsets, each scaled by the best-fit size used over one less than the
 * maximum size.
 */
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/BestFit Outline", 15)]
	public class BestFitOutline : Shadow
	{
		protected BestFitOutline()
		{}

		public override void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
				return;

			var text = GetComponent<UnityEngine.UI.Text>();
			var scale = 1f;

			// A best-fit size of 19 with a maximum of 21 gives 19/20 = 0.95, so a distance of 2
			// becomes 1.9.
			if (text && text.resizeTextForBestFit)
				scale = text.cachedTextGenerator.fontSizeUsedForBestFit / (float)(text.resizeTextMaxSize-1);

			var start = 0;
			var count = verts.Count;


			ApplyShadow(verts, effectColor, start, verts.Count, effectDistance.x * scale, effectDistance.y * scale);

			// Each later pass starts at the block the previous pass appended, so the copies chain
			// rather than overlap.
			start = count;
			count = verts.Count;

			ApplyShadow(verts, effectColor, start, verts.Count, effectDistance.x * scale, -effectDistance.y * scale);

			start = count;
			count = verts.Count;

			ApplyShadow(verts, effectColor, start, verts.Count, -effectDistance.x * scale, effectDistance.y * scale);

			start = count;
			count = verts.Count;

			ApplyShadow(verts, effectColor, start, verts.Count, -effectDistance.x * scale, -effectDistance.y * scale);
		}
	}
}
