/*
 * A gold crate that lands on the road and can be opened through a rewarded ad; unopened, it
 * removes itself after 30 real-time seconds. Start turns the collider on after a quarter second
 * and starts the self-destroy coroutine. NhanQua shows the ad, and its callback initrewardedgift
 * sets the GameManager flag and runs the opening coroutine. That coroutine swaps the closed and
 * open visuals, flies a gold object to base 0's gold position, credits gold for that base's age
 * and destroys both objects. Every wait uses real time, so the sequence runs at any time scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
public class QuaTangTuNhaSanSuat : MonoBehaviour
{
    public GameObject Gold;
    public GameObject chuaMo;
    public GameObject daMo;
    private BoxCollider2D boxCollider;

    private void Awake()
    {
        boxCollider = GetComponent<BoxCollider2D>();
    }

    private void Start()
    {
        // Invoke is not a coroutine, so StopAllCoroutines in NhanQuaNhanh does not cancel it.
        Invoke("enableCollider", 0.25f);
        destroy(30);
    }

    private void enableCollider()
    {
        boxCollider.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Road"))
        {
            // With simulation off, the crate stops falling and stays where it touched the road.
            GetComponent<Rigidbody2D>().simulated = false;
        }
    }

    /// <summary>
    /// Once an ad was watched this battle, the crate skips the WatchAd question (BaseManager gives
    /// it no panel) and shows the ad at once. StopAllCoroutines also cancels the 30 second
    /// self-destroy.
    /// </summary>
    public void NhanQuaNhanh()
    {
        StopAllCoroutines();
        // With the flag false, this method only stops coroutines, and the crate stays in the
        // scene.
        if (GameManager.Instance.nhanQuaNhanh)
        {
            NhanQua();
        }
    }

    public void NhanQua()
    {
        UnityEvent onRewarded = new UnityEvent();
        onRewarded.AddListener(initrewardedgift);
        AdManager.Instance.ShowAd(onRewarded, string.Empty);
        AppsFlyer.trackEvent("af_videorewared", "call video rewarded more coins in gameplay");
    }

    public void initrewardedgift()
    {
        // Once set, the flag lets later crates go straight to the ad in NhanQuaNhanh.
        if (!GameManager.Instance.nhanQuaNhanh)
        {
            GameManager.Instance.nhanQuaNhanh = true;
        }
        StartCoroutine(nhanQua());
    }

    public void destroy(float time)
    {
        StartCoroutine(DESTROY(time));
    }

    IEnumerator DESTROY(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        Destroy(gameObject);
    }

    IEnumerator nhanQua()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        chuaMo.SetActive(false);
        if (SoundManager.Instance.muteEffect == 0)
        {
            GetComponent<AudioSource>().Play();
        }
        daMo.SetActive(true);
        GameObject gold = Instantiate(Gold, transform.position, Quaternion.identity);
        iTween.ScaleTo(gold, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1f), "time", 1, "easeType", iTween.EaseType.linear, "ignoretimescale", true));
        yield return new WaitForSecondsRealtime(1f);
        // Each frame steps the gold 5 * fixedDeltaTime units toward base 0's gold position, and
        // the loop ends within 0.1 units of it.
        while (Vector2.Distance(gold.transform.position, GameManager.Instance.bases[0].info.goldPos.position) > 0.1f)
        {
            gold.transform.position = Vector2.MoveTowards(gold.transform.position, GameManager.Instance.bases[0].info.goldPos.position, 5 * Time.fixedDeltaTime);
            yield return new WaitForEndOfFrame();
        }
        iTween.ScaleTo(gold, iTween.Hash("scale", new Vector3(0.969f, 0.969f, 1f), "time", 0.3f, "easeType", iTween.EaseType.linear, "ignoretimescale", true));
        yield return new WaitForSecondsRealtime(0.3f);
        // Gold is credited only after the fly-in and shrink finish; destroying the crate earlier
        // stops the coroutine and no gold is added.
        GameManager.Instance.bases[0].addGold(getGift());
        Destroy(gold);
        Destroy(gameObject);
    }

    private int getGift()
    {
        // Maps base 0's age to a reward, for example age 3 gives 650. Ages outside 0 to 7 give 0.
        switch (GameManager.Instance.bases[0].currentAge)
        {
            case 0:
                return 225;
            case 1:
                return 350;
            case 2:
                return 425;
            case 3:
                return 650;
            case 4:
                return 800;
            case 5:
                return 1050;
            case 6:
                return 1350;
            case 7:
                return 11350;
            default:
                break;
        }
        return 0;
    }
}
