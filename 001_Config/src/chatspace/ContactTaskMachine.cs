/*
 * Runs room-fetch requests one at a time. AddTask queues a ContactTask per room id, and StartTask
 * loads the first one. Each task's finish callback from ChatModule.ToReqChatGetRoom calls DoNext,
 * which drops every queued task with that unique id and loads the next. When the queue empties,
 * istasking resets and taskFinish fires once and is cleared.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace chatspace
{
    public class ContactTaskMachine
    {
        public bool istasking { get;private set; }
        private List<ContactTask> TaskList;

        public System.Action taskFinish;

        public ContactTaskMachine()
        {
            TaskList = new List<ContactTask>();
        }

        public void StartTask()
        {
            // A second StartTask while running is ignored. Tasks added in the meantime are picked
            // up by DoNext.
            if (istasking)
                return;

            Debuger.Log("StartTask:" + TaskList.Count);

            if (TaskList.Count > 0)
            {
                istasking = true;
                TaskList[0].Load();
            }
            else
            {
                TaskFinish();
            }
        }

        public void AddTask(ulong _roomid)
        {
            TaskList.Add(new ContactTask(_roomid, DoNext));
        }

        void DoNext(string _uniqueID)
        {
            // Walks backwards so RemoveAt doesn't skip entries. Duplicates for the same room are
            // removed too, so two AddTask calls for one room finish together.
            int i = TaskList.Count;
            while (i-->0)
            {
                if (TaskList[i].uniqueID == _uniqueID)
                {
                    TaskList.RemoveAt(i);
                }
            }

            Debuger.Log("task count：" + TaskList.Count);

            if (TaskList.Count > 0)
            {
                TaskList[0].Load();
            }
            else
            {
                TaskFinish();
            }
        }

        /// <summary>
        /// Also reached straight from StartTask on an empty queue. The callback is cleared after it
        /// runs, so each run needs a fresh one.
        /// </summary>
        void TaskFinish()
        {
            Debuger.Log("TaskFinish");
            istasking = false;
            if (taskFinish != null)
            {
                taskFinish();
                taskFinish = null;
            }
        }

        public class ContactTask
        {
            public string uniqueID;
            ulong roomid;
            System.Action<System.Action<string>> taskfun;
            System.Action<string> overfun;

            public ContactTask(ulong _roomid, System.Action<string> _overfun)
            {
                uniqueID = ChatUtils.GetContactUniqueID(_roomid);
                roomid = _roomid;
                overfun = _overfun;

                taskfun = (System.Action<string> finish) =>
                {
                    ChatModule.Instance.ToReqChatGetRoom(roomid.ToString(), finish);
                };
            }

            public void Load()
            {
                // The id passed back by the room request decides which tasks DoNext removes.
                taskfun((_uniqueID)=>{overfun(_uniqueID);});
            }
        }
    }
}
