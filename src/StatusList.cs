/*
 * Wraps a list of TimedStatus entries so callers can add entries, test for a Status, and remove
 * either the first matching entry not flagged ToUpdate or every entry with that Status.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace GrandClassMelee
{
    public class StatusList{
        
        public List<TimedStatus> statusList;
        
	public int Count {
            get{return statusList.Count;}
        }
        
        public StatusList(){
            statusList = new List<TimedStatus>();
        }
        
        public void Add(TimedStatus timedStatus){
            statusList.Add(timedStatus);
        }
        
        public void Remove(Status status){       
            foreach(TimedStatus timedStatus in statusList){
                // Entries with ToUpdate set are skipped, and the break right after removal keeps
                // the foreach from continuing over a list it just changed, which would throw.
                if (timedStatus.Status == status && !timedStatus.ToUpdate){
                    statusList.Remove(timedStatus);
                    break;
                }
            }
        }
        
        public void RemoveAll(Status status){
            // Matches are collected first and removed in a second loop, since removing inside the
            // first foreach would invalidate its enumerator.
            List<TimedStatus> statusRemove = new List<TimedStatus>();
            foreach(TimedStatus item in statusList){
                if (item.Status == status)
                    statusRemove.Add(item);
            }
            foreach(TimedStatus item in statusRemove){
                statusList.Remove(item);
            }
        }
        
        /// <summary>
        /// Unlike Remove, this ignores ToUpdate and reports any entry with the given Status.
        /// </summary>
        public bool Contains(Status status){
            foreach (TimedStatus timedStatus in statusList){
                if (timedStatus.Status == status)
                    return true;
            }
            return false;
        }
        
    }
    
}
