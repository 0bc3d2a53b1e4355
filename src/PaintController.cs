/*
 * Drives a paint screen with two views: a category picker built from PaintSettings, and a brush
 * view for the chosen category. OnEnable binds one color button per category. ActivateCategory
 * switches to the brush view and fills the brush buttons. DeactivateCategory returns to the
 * picker. isCategoryActive decides which view, and whether the painter's projector, is shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class PaintController : MonoBehaviour {

	public BrushPaint painter;

	[Space]
	public RectTransform paintButton;

	[Space]
	public GameObject paintView;
	public GameObject categoriesView;

	[Header("Categories")]
	public Transform categoriesContainer;

	[Header("Paint")]
	public Transform buttonsContainer;

	[Space]
	public DialogHolder dialog;

	private Canvas canvas;
	private bool isCategoryActive = false;
	protected BrushButton[] brushButtons = new BrushButton[0];
	protected ColorButton[] colorButtons = new ColorButton[0];
	private List<PaintSettings.BrushCategory> categories = new List<PaintSettings.BrushCategory>();

	private void OnEnable () {
		canvas = GetComponentInParent<Canvas> ();
		categories = PaintSettings.Instance.categories;
		DeactivateCategory ();
		// The array is rebuilt on every enable from the container's current children.
		brushButtons = new BrushButton[buttonsContainer.childCount];
		for(int a = 0 ; a < buttonsContainer.childCount ; a++) {
			brushButtons[a] = buttonsContainer.GetChild (a).GetComponent<BrushButton> ();
		}
		colorButtons = new ColorButton[categoriesContainer.childCount];
		for(int j = 0 ; j < categoriesContainer.childCount ; j++) {
			colorButtons[j] = categoriesContainer.GetChild (j).GetComponent<ColorButton> ();
			var cb = colorButtons[j];
			// Extra buttons are hidden: with 3 categories and 5 buttons, buttons 3 and 4 are
			// turned off.
			if (j < categories.Count) {
				cb.gameObject.SetActive (true);
                var category = categories[j];
                cb.image.sprite = category.icon;
                cb.lockObject.SetActive(false);
                // Clearing first keeps repeated enables from stacking click handlers.
                cb.button.onClick.RemoveAllListeners();
                cb.button.onClick.AddListener(() => ActivateCategory(category));
			} else {
				cb.gameObject.SetActive (false);
			}
		}
	}

	void ActivateCategory(PaintSettings.BrushCategory category) {
		isCategoryActive = true;
		UpdateGuiAndProjector ();
		painter.brush = category.brushes;
		// Starts the painter on the category's first brush.
		painter.SetBrush (0);
		UpdateCategory(category);
	}

	void UpdateCategory(PaintSettings.BrushCategory category) {
		// Skips the redraw if the picker view was restored before an unlock callback ran.
		if (!isCategoryActive) return;
		for(int i = 0 ; i < brushButtons.Length ; i++) {
			// A per-iteration copy, so each click handler keeps its own index instead of the
			// loop's final value.
			int brushIndex = i;
			var bb = brushButtons[i];
			if (i < category.brushes.Length) {
				// Admins see every brush as unlocked.
				var available = category.IsBrushAvailable(i) || PlayerInfo.IsAdmin;
				bb.gameObject.SetActive (true);
				bb.SetLocked(!available);
				bb.image.texture = category.brushes[i];
				bb.timeText.text = string.Empty;
				bb.button.onClick.RemoveAllListeners ();
				bb.button.onClick.AddListener (() => {
					if(available) {
						painter.SetBrush(brushIndex);
					} else {
						dialog.image.sprite = Utilities.textureToSprite(category.brushes[brushIndex]);
						dialog.image.color = Color.white;
						// The callback passed to Show unlocks this brush and redraws the buttons
						// so it appears unlocked.
						dialog.Show(delegate {
							category.UnlockBrush(brushIndex);
							UpdateCategory(category);
						});
					}
				});
			} else {
				bb.gameObject.SetActive (false);
			}
		}
	}

	void DeactivateCategory() {
		isCategoryActive = false;
		UpdateGuiAndProjector ();
	}

	void OnDisable () {
		DeactivateCategory ();
	}

	public void OnBackPressed() {
		DeactivateCategory();
	}

	void UpdateGuiAndProjector() {
		categoriesView.SetActive (!isCategoryActive);
		paintView.SetActive (isCategoryActive);
		// Passing true includes inactive children, so a projector on a disabled object is still
		// found.
		var projector = painter.GetComponentInChildren<Projector> (true);
		projector.enabled = isCategoryActive;
	}
}
