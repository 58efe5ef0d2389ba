/*
 * Bomb fuse: counts down on a 1.1 s repeat from enable, then burns.
 */
using UnityEngine;

public class BomScript : CellInfor {

    public int BomSize;
    private int _time = 2;

    private void OnEnable() {
        CancelInvoke("CountDown");
        // Ticks take _time 2→1, 1→0, then on the third tick cancel and schedule Burn 0.5 s later,
        // about 2.7 s after the first tick.
        InvokeRepeating("CountDown", 0, 1.1f);
        _time = 2;
    }
    private void CountDown() {
        if(_time == 0) {
            CancelInvoke("CountDown");
            Invoke("Burn",0.5f);
        }
        else {
            _time--;
        }
    }

    public void ImmediatelyBurn() {
        // Cancelling the countdown first stops the scheduled tick from burning this bomb a second
        // time.
        CancelInvoke("CountDown");
        Burn();
    }

    private void Burn() {
        SoundController.Ins.PlaySoundEffect(1);
        // GameController.SetBurnEffect receives this bomb before it is destroyed.
        GameController.Instance.SetBurnEffect(this);
        Destroy(this.gameObject);
    }
}
