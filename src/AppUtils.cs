using System;
using System.Collections.Generic;
using UnityEngine;

public static class AppUtils
{
	/// <summary>
	/// Call every frame. Adds the first page of rows when none is shown, then the next page each
	/// time the panel reaches its end. Each row is a copy of the prefab under the grid, set up
	/// once; offset counts the models shown.
	/// </summary>
	/// <param name="usingAlphaDynamic">Accepted; rows are shown at once either way.</param>
	public static void UpdateEndlessScroll<TModel, TView>(IList<TModel> models, List<TView> views,
		Action<TModel, TView> setup, TView prefab, UIDraggablePanel panel, UIGrid grid,
		ref int offset, int pageSize, bool usingAlphaDynamic) where TView : Component
	{
		if (models == null || views == null || prefab == null || grid == null) return;
		bool firstPage = views.Count == 0;
		// Rows were cleared (the screen was hidden, say): start over.
		if (firstPage) offset = 0;
		if (offset >= models.Count) return;
		if (!firstPage && (panel == null || panel.scrollFraction < 1f)) return;

		int end = Math.Min(models.Count, offset + Math.Max(1, pageSize));
		for (int i = offset; i < end; i++)
		{
			GameObject row = NGUITools.AddChild(grid.gameObject, prefab.gameObject, false);
			row.SetActive(true);
			TView view = row.GetComponent<TView>();
			if (setup != null) setup(models[i], view);
			views.Add(view);
		}
		offset = end;

		grid.Reposition();
		if (firstPage && panel != null) panel.ResetPosition();
	}
}
