/*
 * Lazily created single access point that opens the finals barrage UI, creating it through
 * UIStation on first use, and exposes the barrage message list.
 */
using System.Collections.Generic;

public class FinalsBarrageControl
{
    private static FinalsBarrageControl _instant;
    private FinalsBarrageUI _UI;
    private List<FinalsBarrageData> _barrageList;
    public static FinalsBarrageControl Instant
    {
        get
        {
            if (FinalsBarrageControl._instant == null)
            {
                FinalsBarrageControl._instant = new FinalsBarrageControl();
            }
            return FinalsBarrageControl._instant;
        }
    }
    public void OpenUI()
    {
		// _UI is fetched once and reused on later calls.
		if (!this._UI)
        {
			this._UI = UIStation.Class<FinalsBarrageUI>();
        }
        this._UI.Show();
    }
    public List<FinalsBarrageData> BarrageList
    {
        get
        {
            return this._barrageList;
        }
    }
}
