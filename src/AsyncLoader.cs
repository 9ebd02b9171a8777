/*
 * Runs WWW downloads as coroutines on a scene object and hands each finished request to an
 * optional callback. LoadAsset wraps the request in an AsyncTask, keeps it in a pending list and
 * yields until the task's coroutine ends. The task then removes itself through the static
 * INSTANCE, so Awake must have run before any task finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public delegate void AsyncTaskCallBack(WWW www);

public class AsyncTask
{
    bool isDone = false;
    WWW www = null;
    AsyncTaskCallBack callBack = null;

    public AsyncTask(int taskId, WWW www, AsyncTaskCallBack callBack)
    {
        isDone = false;
        this.www = www;
        this.callBack = callBack;
    }

    public bool IsDone { get { return isDone; } }
    public WWW LoadedData { get { return www; } }

    /// <summary>
    /// Yielding the WWW suspends until the download ends. On error the callback is skipped and
    /// IsDone stays false, but the task is still removed from the list.
    /// </summary>
    public IEnumerator StartTask()
    {

        yield return www;

        if (www.error != null)
        {
            Debug.Log("Error Loading data: " + www.error);
        }
        else
        {
            Debug.Log("Loading Done!");
            isDone = true;
            if (callBack != null)
                callBack(www);
        }
        AsyncLoader.INSTANCE.JobDone(this);
    }
}

public class AsyncLoader : MonoBehaviour
{

    public static AsyncLoader INSTANCE;
    List<AsyncTask> taskList = new List<AsyncTask>();
    static int TASK_COUNT = 0;

    private void Awake()
    {
        INSTANCE = this;
    }

    public IEnumerator LoadAsset(WWW www, AsyncTaskCallBack callback = null)
    {
        Debug.Log("Loading from: " + www.url);
        // TASK_COUNT is static, so all loaders share it; it goes up once per call and the first
        // task gets 0.
        AsyncTask task = new AsyncTask(TASK_COUNT++, www, callback);
        taskList.Add(task);
        yield return StartCoroutine(task.StartTask());
    }

    public void JobDone(AsyncTask task)
    {
        taskList.Remove(task);
    }
}
