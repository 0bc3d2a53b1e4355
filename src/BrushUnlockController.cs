/*
 * Offers one locked brush as a pickup. Each time the component is enabled, it collects the locked
 * brushes of every unavailable category and picks one at random. It then places the holder at a
 * random spawn point and shows that brush's texture on it. OnPickedUp unlocks the chosen brush in
 * its category and hides the holder.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrushUnlockController : MonoBehaviour
{
    public BrushHolder holder;
    public Transform spawnPointsContainer;

    private Brush brush;

	private void OnEnable()
	{
        List<PaintSettings.BrushCategory> categories = PaintSettings.Instance.categories;
        // Only categories that are not available are scanned, and in them only brushes whose index
        // is not yet available.
        List<Brush> brushes = new List<Brush>();
        foreach (var c in categories)
        {
            if (!c.IsAvailable())
            {
                for(int i = 0; i < c.brushes.Length; ++i)
                {
                    if (c.IsBrushAvailable(i))
                        continue;
                    Brush brush = new Brush();
                    brush.texture = c.brushes[i];
                    brush.index = i;
                    brush.category = c;
                    brushes.Add(brush);
                }
            }
        }

        if (brushes.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so any collected brush or spawn
            // point can be chosen; spawnPointsContainer needs at least one child.
            brush = brushes[Random.Range(0, brushes.Count)];
            holder.transform.position = spawnPointsContainer.GetChild(Random.Range(0, spawnPointsContainer.childCount)).position;
            holder.image.texture = brush.texture;
            holder.gameObject.SetActive(true);
        } else
        {
            holder.gameObject.SetActive(false);
        }
    }

    public void OnPickedUp()
    {
        if(brush != null)
        {
            brush.category.UnlockBrush(brush.index);
            holder.gameObject.SetActive(false);
        }
    }

    private class Brush
    {
        public Texture2D texture;
        public PaintSettings.BrushCategory category;
        public int index;
    }
}
