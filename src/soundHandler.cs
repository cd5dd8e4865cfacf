/*
 * Plays music and sound effects through two AudioSources: ambient for music and the win and lose
 * clips, effect for sound effects. Awake fills in default on states in PlayerPrefs, and Start
 * copies them into the Music and sfx flags and starts soundChecker. Every 0.3 s soundChecker
 * applies those flags as mute settings and picks the looping ambient track from the GameManager's
 * mode flags. runEffect and runEffectForBuilding pick a clip by name or building type; MusicState
 * and sfxState change only the flags, which take effect on the next check.
 */
using UnityEngine;
using System.Collections;


public class soundHandler : MonoBehaviour
{
	public bool Music,sfx;
	public AudioClip village, search, win,lose,attack,townHall,barracks,mine,lab,makeWood,click,fair,
	collect,jiling,explosion,explosion2,explosion3,explosion4,explosion5,shieldHit,sword1,starHit,defeatSFX,LuxUlt,radar,setFire,arrow,chest,construction2, blockForge,
	claimQuest,goldStorage,oilStorage, oilBarracks, oilDrill,
	oilSplash, oilDrill3d, oilCollect, explosionWithFire,explosionWithFire2,explosionWithFire3,explosionWithFire4,electricZap,thunder,thunderMegaBomb2,
	thunderMegaBomb,glassBreak,fireWoosh,rope,vipLevelUp,gemSelectVip;

	private GameManager gm;
	public AudioSource ambient,effect;

	void Awake()
	{
		// A missing key is written as 1, so sound and music start on; an existing value, including
		// 0, is kept. soundButtonHandler reads these same keys.
		PlayerPrefs.SetInt("sfxState",PlayerPrefs.HasKey("sfxState")?PlayerPrefs.GetInt("sfxState"):1);
		PlayerPrefs.SetInt("musicState",PlayerPrefs.HasKey("musicState")?PlayerPrefs.GetInt("musicState"):1);
	}

	void Start ()
	{
		// Needs an object tagged GameManager; soundChecker reads its mode flags through gm.
		gm = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		if(PlayerPrefs.GetInt("sfxState") == 0)
			sfx = false;
		else
			sfx = true;
		if(PlayerPrefs.GetInt("musicState") == 0)
			Music = false;
		else
			Music = true;
		
		StartCoroutine(soundChecker());


	}

	/// <summary>
	/// Building types not listed leave effect.clip as it was and replay that clip; armory shares
	/// the barracks clip.
	/// </summary>
	public void runEffectForBuilding(BuildingHandler.BuildingTypes type)
	{
		switch(type)
		{
		case BuildingHandler.BuildingTypes.barracks:
			effect.clip = barracks;
			break;
		case BuildingHandler.BuildingTypes.goldMine:
			effect.clip = mine;
			break;
		case BuildingHandler.BuildingTypes.lab:
			effect.clip = lab;
			break;
		case BuildingHandler.BuildingTypes.townHall:
			effect.clip = townHall;
			break;
		case BuildingHandler.BuildingTypes.armory:
			effect.clip = barracks;
			break;
		case BuildingHandler.BuildingTypes.goldStorage:
			effect.clip = goldStorage;
			break;
		case BuildingHandler.BuildingTypes.oilStorage:
			effect.clip = oilStorage;
			break;
		case BuildingHandler.BuildingTypes.oilBarracks:
			effect.clip = oilBarracks;
			break;
		case BuildingHandler.BuildingTypes.oilDrill:
			effect.clip = oilDrill;
			break;
		}

		effect.Play();
	}
	
	
	/// <summary>
	/// Names are matched exactly and case-sensitively, and an unknown name plays nothing.
	/// PlayOneShot layers the clip over whatever effect is already playing, while the branches that
	/// assign the clip and call Play replace the current clip.
	/// </summary>
	public void runEffect (string effectName)
	{
	
		if(effectName.Equals("shieldHit"))
		{
			effect.PlayOneShot(shieldHit);
		}
		
		if(effectName.Equals("sword1"))
		{
			effect.PlayOneShot(sword1);
		}

		if(effectName.Equals("starHit"))
		{
			effect.PlayOneShot(starHit);
		}

		if(effectName.Equals("defeatSFX"))
		{
			effect.clip = defeatSFX;
			effect.Play();
		}
		if(effectName.Equals("gemSelectVip"))
		{
			effect.clip = gemSelectVip;
			effect.Play();
		}
		if(effectName.Equals("oilCollect"))
		{
			effect.clip = oilCollect;
			effect.Play();
		}

		if(effectName.Equals("chest"))
		{
			effect.clip = chest;
			effect.Play();
		}
		
		if(effectName.Equals("construction2"))
		{
			effect.clip = construction2;
			effect.Play();
		}
		if(effectName.Equals("blockForge"))
		{
			effect.clip = blockForge;
			effect.Play();
		}
		if(effectName.Equals("vipLevelUp"))
		{
			effect.clip = vipLevelUp;
			effect.Play();
		}
		if(effectName.Equals("explosion1"))
		{

			// Random.Range with int bounds excludes the maximum, so this picks 1, 2 or 3 with
			// equal chance: explosion, explosion2 or explosion4.
			int randomExplosion = Random.Range(1,4);
			if(randomExplosion == 1)
			effect.PlayOneShot(explosion);
			else if (randomExplosion == 2)
			effect.PlayOneShot(explosion2);
			else if (randomExplosion == 3)
			effect.PlayOneShot(explosion4);

		}

		if(effectName.Equals("explosion"))
		{
			
			int randomExplosion = Random.Range(1,4);
			if(randomExplosion == 1)
				effect.PlayOneShot(explosionWithFire);
			else if (randomExplosion == 2)
				effect.PlayOneShot(explosionWithFire2);
			else if (randomExplosion == 3)
				effect.PlayOneShot(explosionWithFire4);
			
		}
		if(effectName.Equals("fireWoosh"))
		{
			effect.PlayOneShot(fireWoosh);
		}
		if(effectName.Equals("rope"))
		{
			effect.PlayOneShot(rope);
		}
		if(effectName.Equals("electricZap"))
		{
			effect.PlayOneShot(electricZap);
		}
		if(effectName.Equals("thunder"))
		{
			effect.PlayOneShot(thunder);
		}
		if(effectName.Equals("thunderMegaBomb"))
		{
			// Range(1,3) yields only 1 or 2, choosing between the two mega bomb clips.
			int randomExplosion = Random.Range(1,3);
			if( randomExplosion == 1)
				effect.PlayOneShot(thunderMegaBomb);
			else if (randomExplosion == 2)
				effect.PlayOneShot(thunderMegaBomb2);
		}
		if(effectName.Equals("claimQuest"))
		{
			effect.clip = claimQuest;
			effect.Play();
		}
		if(effectName.Equals("LuxUlt"))
		{
			effect.PlayOneShot(LuxUlt);
		}
		
		if(effectName.Equals("radar"))
		{
			effect.PlayOneShot(radar);
		}
		if(effectName.Equals("glassBreak"))
		{
			effect.clip = glassBreak;
			effect.Play();
		}

		if(effectName.Equals("setFire"))
		{
			effect.PlayOneShot(setFire);
		}

		if(effectName.Equals("arrow"))
		{
			effect.PlayOneShot(arrow);
		}

		if(effectName.Equals("oilSplash"))
		{
			effect.clip = oilSplash;
			effect.Play();
		}
		
		if(effectName.Equals("townHall"))
		{
			effect.clip = townHall;
			effect.Play();
		}
		
		if(effectName.Equals("barracks"))
		{
			effect.clip = barracks;
			effect.Play();
		}
		
		if(effectName.Equals("mine"))
		{
			effect.clip = mine;
			effect.Play();
		}
		
		if(effectName.Equals("lab"))
		{
			effect.clip = lab;
			effect.Play();
		}
		
		if(effectName.Equals("collect"))
		{
			effect.clip = collect;
			effect.Play();
		}
		
		if(effectName.Equals("fair"))
		{
			effect.clip = fair;
			effect.Play();
		}
		
		if(effectName.Equals("jiling"))
		{
			effect.clip = jiling;
			effect.Play();
		}
		
		if(effectName.Equals("win"))
		{
			// win turns looping off before playing on the ambient source; soundChecker sets loop
			// back to true whenever one of the mode flags is set.
			ambient.loop = false;
			ambient.clip = win;
			ambient.Play();
		}

		if(effectName.Equals("lose"))
		{
			ambient.clip = lose;
			ambient.Play();
		}
		
		if(effectName.Equals("click"))
		{
			effect.clip = click;
			effect.Play();
		}
		
		if(effectName.Equals("makeWood"))
		{
			effect.clip = makeWood;
			effect.Play();
		}
		
		
	}

	/// <summary>
	/// Changes only the flag, not PlayerPrefs; soundChecker applies the mute within 0.3 s.
	/// </summary>
	public void MusicState(bool state)
	{
		if(state == false)
			Music = false;
		else
			Music = true;
	}
	
	/// <summary>
	/// Works like MusicState, for the effect source.
	/// </summary>
	public void sfxState(bool state)
	{
		if(state == false)
			sfx = false;
		else
			sfx = true;
	}

	/// <summary>
	/// Loops for the component's lifetime. The mode checks are not exclusive: if several flags are
	/// true, each assigns its clip in turn and the last true one (city over battle over search) is
	/// the clip left set. Play is called only when the source is silent.
	/// </summary>
	IEnumerator soundChecker()
	{
		while(true)
		{
			if(Music == false)
			{
				ambient.mute = true;
			}
			else
			{
				ambient.mute = false;
			}
			
			if(sfx == false)
			{
				effect.mute = true;
			}
			else
			{
				effect.mute = false;
			}
			
			if(gm.attackMode == true)
			{
				ambient.loop = true;
				ambient.clip = search;
				if(!ambient.isPlaying)
					ambient.Play();
				
				
			}
			
			if(gm.battleMode == true)
			{
				ambient.loop = true;
				ambient.clip = attack;
				if(!ambient.isPlaying)
					ambient.Play();
				
				
			}
			
			if(gm.cityMode == true)
			{
				ambient.loop = true;
				ambient.clip = village;
				if(!ambient.isPlaying)
					ambient.Play();
				
				
			}
			
			yield return new WaitForSeconds(0.3f);
		}
	}
}
