/*
 * Custom Android renderer for ExBoxView that paints the box itself as a filled rounded rectangle
 * with an outline of LineWidth in StrokeColor. Both passes share one rectangle and one corner
 * radius. The radius comes from the element's Radius as a share of half the view width, and is
 * reduced when it would be too large for the box height.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using moustique;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using moustique.Helper;
namespace moustique
{
    public class ExBoxViewRenderer : BoxRenderer
    {
        public override void Draw(Android.Graphics.Canvas canvas)
        {
            var box = (ExBoxView)Element;
            using (var paint = new Android.Graphics.Paint())
            {
                // Insetting by LineWidth on every side keeps the stroke inside the view bounds.
                RectF rect = new RectF((float)box.LineWidth, (float)box.LineWidth,
                (float)(Width - box.LineWidth), (float)(Height - box.LineWidth));

                // Radius 50 gives half the width. For Width 100 and Radius 40 this is 50 × 0.8 =
                // 40.
                float cornerRadius = (float)(Width/ 2 * ( box.Radius / 50.0f));
				// With Height 64 and LineWidth 2, the rect height is 60. Then 40 × 2 − 60 = 20 >
				// 0, so the radius becomes 40 − 20 − 2 = 18.
				if (cornerRadius * 2 - rect.Height() > 0)
				{
					double subHeight = cornerRadius * 2 - rect.Height();
					cornerRadius = (float)(cornerRadius - subHeight) - 2;
				}
               
                paint.Color = box.FillColor.ToAndroid();
                canvas.DrawRoundRect(rect, cornerRadius, cornerRadius, paint);
                // The first DrawRoundRect used the paint's default fill style. Switching to stroke
                // draws only the outline over that fill.
                paint.SetStyle(Paint.Style.Stroke);
                paint.StrokeWidth = (float)box.LineWidth;
                paint.Color = box.StrokeColor.ToAndroid();
                paint.AntiAlias = true;
                canvas.DrawRoundRect(rect, cornerRadius, cornerRadius, paint);
            }
        }
    }
}
