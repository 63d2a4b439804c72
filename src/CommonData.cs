/// <summary>
/// Holds the app-wide selected chapter, the selected level, and the current PvE and PvP states as
/// static values. Each setter stores its value and then raises the matching event. The state
/// setters first remember the value they replace, starting from NONE, so SetPvePrevState and
/// SetPvpPrevState can roll back one step. Those rollbacks raise no event and leave the remembered
/// value as it is, so calling one twice gives the same state as calling it once.
/// </summary>
public class CommonData {

	// DATA ====================
    public static int m_selectChapter { get; private set; }
    public static int m_selectLevel { get; private set; }
	public static PVE_GAME_STATE m_pveState { get; private set; }
	public static PVP_GAME_STATE m_pvpState { get; private set; }

	static public float m_screenRate = 0f;

    // EVENT ==========================
    static public EventVoid m_eventChangeChapter = new EventVoid();
    static public EventVoid m_eventChangeLevel = new EventVoid();
    static public EventVoid m_eventChangePveState = new EventVoid();
	static public EventVoid m_eventChangePvpState = new EventVoid();

    public static void SetSelectChapter(int chapter) {
        m_selectChapter = chapter;

        m_eventChangeChapter.Invoke();
    }

    public static void SetSelectLevel(int level) {        
        m_selectLevel = level;

        m_eventChangeLevel.Invoke();
    }

	static PVE_GAME_STATE m_prevPveState = PVE_GAME_STATE.NONE;
	static PVP_GAME_STATE m_prevPvpState = PVP_GAME_STATE.NONE;

    public static void SetChangePveState(PVE_GAME_STATE state) {
		m_prevPveState = m_pveState;
		m_pveState = state;

        m_eventChangePveState.Invoke();
    }

	public static void SetChangePvpState(PVP_GAME_STATE state) {
		m_prevPvpState = m_pvpState;
		m_pvpState = state;

		m_eventChangePvpState.Invoke();
	}

	public static void SetPvpPrevState() {
		m_pvpState = m_prevPvpState;
	}

	public static void SetPvePrevState() {
		m_pveState = m_prevPveState;
	}


}
