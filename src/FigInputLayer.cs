// Index of the touch layer in FigInputManager: lower layers are tested first, World is the last.
public enum FigInputLayer
{
	Dialog = 0,
	Menu = 1,
	HUD = 2,
	Game = 3,
	Background = 4,
	World = 5
}
