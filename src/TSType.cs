/// <summary>
/// チュートリアルステップ: the opening tutorial's guided steps, then scene 1 over and the whole tutorial over.
/// A save left before the guided steps ended (below Finish) starts over.
/// </summary>
public enum TSType
{
    step0,
    step1,
    step2,
    step3,
    step4,
    step5,
    step6,
    step7,
    step8,
    step9,
    step10,
    scene1Over,
    over,
    Finish = scene1Over
}
