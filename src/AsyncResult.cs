/*
 * Holds an asynchronous outcome: a value plus error and done flags, which a coroutine polls each
 * frame until done.
 */
using System.Collections;

public class AsyncResult<T>
{
    public bool isDone = false;
    public bool error = false;
    public T value;

    public IEnumerator WaitForCompletition()
    {
        while(!isDone)
        {
            yield return 0;
        }
    }

    public void Initialize()
    {
        error = false;
        isDone = false;
        value = default(T);
    }
}
