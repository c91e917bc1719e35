/*
 * Holds choices and results that scenes share, in one instance created at type initialization:
 * difficulty, module setup, the scene to load next, the current venue and its outcome numbers.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppState
{

	public TimeDifficulty currentTimeDifficulty;
	public ModulesDifficulty currentModuleDifficulty = ModulesDifficulty.Normal;
	public bool isRankedGame = true;
	public bool useCustomModules;
	public List<ModuleDeffinition> customModulesList = new List<ModuleDeffinition>(6);
	public bool distractionEnabled = true;
	public string sceneToLoad = "01c_DifficultySelect";
	public bool reviewJustGiven = false;
	public bool fullUnlockJustProposed;

	public AvailableManualsVO AvailableManualsData;
	private ManualDataVO _bestManual;

	/// <summary>
	/// ManualVersionHelper is asked only while no manual is cached, so a null result is asked for
	/// again on the next read.
	/// </summary>
	public ManualDataVO BestManual
	{
		get
		{
			if(_bestManual != null)
			{
				return _bestManual;
			}
			_bestManual = ManualVersionHelper.GetBestManual();
			return _bestManual;
		}
	}

	public int timeToSpare = 100;
	public int savedOrKilledCivilians = 351;
	public float lastDefuseTime = 207.234f;
	public Venue currentVenue = new Venue("HUGE_SHIP", TimeDifficulty.Normal, 100, 300, true, 4, 20, "foto_win_ferry", "foto_expl_ship");

	public bool IsSoftwareCursorEnabled = true;

	static readonly AppState instance = new AppState();
	public static AppState Instance{ get { return instance; } }
}
