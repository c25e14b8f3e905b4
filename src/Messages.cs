/// <summary>
/// Message types that each send themselves as soon as they are constructed. They carry tick
/// numbers, a save object or a fight, and the layout message carries nothing.
/// </summary>
public class MessageEmpireTick : Message {
	public int nextTick;
	public int thisTick;
	public MessageEmpireTick(int nextTick, int thisTick) {
		this.nextTick = nextTick;
		this.thisTick = thisTick;
		Send();
	}
}

public class MessageEmpireSave : Message {
	public DataSaveEmpire save;
	public MessageEmpireSave(DataSaveEmpire save) {
		this.save = save;
		Send();
	}
}

public class MessageEmpireLayout : Message {
	public MessageEmpireLayout() {
		Send();
	}
}

public class MessageFightBegin : Message {
	public Fight fight;
	public MessageFightBegin(Fight fight) {
		this.fight = fight;
		Send();
	}
}
