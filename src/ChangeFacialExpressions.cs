/*
 * Cycles a skinned mesh's material through three facial expressions. Each call to
 * Change_Facial_Expression applies the next one in the order giggle, laugh, default, then wraps
 * round. The three direct setters can also be called on their own; they leave the cycle position
 * unchanged.
 */
using UnityEngine;

public class ChangeFacialExpressions : MonoBehaviour
{
    [SerializeField]
    private SkinnedMeshRenderer _Facial_Expressions;
    [SerializeField]
    private Material mat_Facial_Expression_Default;
    [SerializeField]
    private Material mat_Facial_Expression_Giggle;
    [SerializeField]
    private Material mat_Facial_Expression_Laugh;


    /// <summary>
    /// Values 0, 1 and 2 select default, giggle and laugh. Starting at 1 makes the first call show
    /// giggle. Any other value matches no branch, so the call does nothing.
    /// </summary>
    private float nextExpression = 1;


    public void Change_Facial_Expression() {
        if(nextExpression == 0) {
            Change_Facial_Expression_To_Default();
            nextExpression = nextExpression + 1;
        } else if(nextExpression == 1) {
            Change_Facial_Expression_To_Giggle();
            nextExpression = nextExpression + 1;
        } else if(nextExpression == 2) {
            Change_Facial_Expression_To_Laugh();
            // Resetting to 0 after laugh makes the fourth call return to default.
            nextExpression = 0;
        }
    }


    public void Change_Facial_Expression_To_Default() {
        _Facial_Expressions.material = mat_Facial_Expression_Default;
    }

    public void Change_Facial_Expression_To_Giggle() {
        _Facial_Expressions.material = mat_Facial_Expression_Giggle;
    }

    public void Change_Facial_Expression_To_Laugh() {
        _Facial_Expressions.material = mat_Facial_Expression_Laugh;
    }



}
