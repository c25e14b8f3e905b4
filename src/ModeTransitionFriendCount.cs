/*
 * Every physics step, calls Transition while the friend count is strictly above moreThan or
 * strictly below lessThan. Both checks can fire in the same step.
 */
using UnityEngine;

public class ModeTransitionFriendCount : EnemyModeTransition {

    [InspectorNote("More Than", "Trigger if we have more than X friends")]
    public bool noteMore;
    public bool checkMore;
    public int moreThan;
    
    [InspectorNote("Less Than", "Trigger if we have less than X friends")]
    public bool noteLess;
    public bool checkLess;
    /// <summary>
    /// A float compared with an integer count: 2.5 triggers at 2 friends or fewer.
    /// </summary>
    public float lessThan;

    private void FixedUpdate() {
        if (checkMore && enemy.GetFriendsCount() > moreThan) {
            Transition();
        }
        if (checkLess && enemy.GetFriendsCount() < lessThan) {
            Transition();
        }
    }
    
}
