/// <summary>
/// The states of a time-challenge room; sent by name over the network.
/// </summary>
public enum NetworkGameState {
	Freerun,
	Countdown,
	Round,
	Summary
}
