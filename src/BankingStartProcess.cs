/*
 * A process that does nothing but kill itself on its first update, after running the base update.
 */
using UnityEngine;

public class BankingStartProcess : Process
{
    public BankingStartProcess() : base(2, 0) { }

    public override void onUpdate()
    {
        base.onUpdate();

        Kill();
    }

    public override void Kill()
    {
        base.Kill();
    }
}
