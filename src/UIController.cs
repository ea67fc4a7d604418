/*
 * Shared UI values. DEFAULT_FONT_SIZE is the size texts rest at: the combo text starts at 1.25 times
 * it and is cleared below 0.7 times it, and the countdown text shrinks to it.
 */
public class UIController {
	public const float DEFAULT_FONT_SIZE = 4f;
}
