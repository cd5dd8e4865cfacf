/*
 * Shows a league promotion dialog in two stages. It first displays the old league's name and logo.
 * After two seconds it reveals the new league logo with a sound, shakes the frame, switches to the
 * new name, and hides the old logo and an update element. Logo sprites are looked up by name
 * through GameManager.Instance.sd.leagueSpriteNames, indexed by league id, so both ids must be
 * valid indexes. The dialog removes its own GameObject when destroyAfterClick is called.
 */
using System.Collections;
using UnityEngine;

public class LeagueUpgradeDialogHandler : MonoBehaviour {
  public AudioClip hit;
  public GameObject newLeagueLogo;

  public void showLeagueUpgradeDialog(string old_league_name, string new_league_name,
      int old_league_id, int new_league_id) {
    // Activation must come first: Unity cannot start a coroutine on an inactive GameObject, so the
    // StartCoroutine call below would fail.
    this.gameObject.SetActive(true);
    this.transform.Find("Frame/league_name").GetComponent<tk2dTextMesh>().text =
        old_league_name;
    this.transform.Find("Frame/Logos/logo_old")
        .GetComponent<tk2dSlicedSprite>().SetSprite(
            this.transform.Find("Frame/Logos/logo_old").
                GetComponent<tk2dSlicedSprite>().GetSpriteIdByName(
                GameManager.Instance.sd.leagueSpriteNames[old_league_id]));
    StartCoroutine(showDialog(new_league_name, new_league_id));
  }

  IEnumerator showDialog(string new_league_name, int new_league_id) {
    // The old league stays on screen for two seconds before the reveal.
    yield return new WaitForSeconds(2);
    newLeagueLogo.SetActive(true);
    this.GetComponent<AudioSource>().PlayOneShot(hit);
    newLeagueLogo.transform.GetChild(0)
      .GetComponent<tk2dSlicedSprite>().SetSprite(
        newLeagueLogo.transform.GetChild(0).GetComponent<tk2dSlicedSprite>().
            GetSpriteIdByName(GameManager.Instance.sd.leagueSpriteNames[new_league_id]));
    this.transform.Find("Frame").GetComponent<Animator>().SetTrigger("ShakeFrame");
    this.transform.Find("Frame/league_name").GetComponent<tk2dTextMesh>().text = new_league_name;
    this.transform.Find("Frame/Logos/logo_old").gameObject.SetActive(false);
    this.transform.Find("Frame/update/update").gameObject.SetActive(false);
  }

  public void destroyAfterClick() {
    Destroy(this.gameObject);
  }
}
