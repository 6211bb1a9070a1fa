// The hand-over between the main scene (gameOne) and the double-or-nothing scene.
public class manager {
	// The win staked in the mini game.
	public static float doubleBonus;
	// The mini game's result; -1 while none is waiting (gameOne.Update takes it and sets -1 again).
	public static float doubleBonusWon = -1;
}
