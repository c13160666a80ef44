/*
 * Six modes pairing beam, post and block with add or edit.
 */
namespace VELVATEC.Roadsoft.LDC.Guardrail
{
    public enum MaterialFormLoad
    {
        BeamAdd = 0,
        BeamEdit = 1,
        PostAdd = 2,
        PostEdit = 3,
        BlockAdd = 4,
        BlockEdit = 5,
    }
}
