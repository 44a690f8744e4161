/*
 * One question text together with its list of answers.
 */
using Utils;

namespace AppThis.Task;

internal class ItemAskAns
{
    public string ask = null!;

    public List<ItemAns> answers = [];
}
