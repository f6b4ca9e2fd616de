/*
 * Runs a publish/subscribe event queue. Callers enqueue GameEvent objects, and SendEvents later
 * drains the queue, passing each event to every handler registered for its type in registration
 * order. Events that handlers queue while SendEvents runs are delivered in the same call, because
 * the loop rechecks the count. Events of a type with no listeners are dropped.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Xml.Serialization;
using Game;

public class GameEventManager : MonoBehaviour{

	public delegate void EventHandler(GameEvent gameEvent);
    private Dictionary<GameEvent.GameEventType, List<EventHandler>> listeners = new Dictionary<GameEvent.GameEventType, List<EventHandler>>();	
    public Queue<GameEvent> events = new Queue<GameEvent>();
        
    /// <summary>
    /// A callback registered twice is called twice per event; each Remove drops one copy.
    /// </summary>
    public void RegisterForEvents(GameEvent.GameEventType type, EventHandler callback){
        if(!listeners.ContainsKey(type)){
            listeners.Add(type, new List<EventHandler>());
        }
        
        listeners[type].Add(callback);
    }
    
    public void UnRegisterForEvents(GameEvent.GameEventType type, EventHandler callback){        
        if(listeners.ContainsKey(type)){
            listeners[type].Remove(callback);   
        }        
    }

    public void SendEvents(){
        while(events.Count > 0){
            GameEvent eventToSend = events.Dequeue();

            if(listeners.ContainsKey(eventToSend.type) ){
                // A handler must not register or unregister for the type being sent, because
                // changing a List during foreach throws.
                foreach(EventHandler callback in listeners[eventToSend.type]){
                    callback(eventToSend);    
                }
            }                        
        }
    }

    public void AddEventToQueue(GameObject data, GameEvent.GameEventType type){
        GameEvent gameEvent = new GameEvent();  
        gameEvent.type = type;
        gameEvent.Data = data;
        events.Enqueue(gameEvent);        
    }
    
    public void AddSimpleEventToQueue(GameEvent.GameEventType type){
        GameEvent gameEvent = new GameEvent();
        gameEvent.type = type;

        events.Enqueue(gameEvent);        
    }
    
    public void AddSimpleEventMessageToQueue(GameEvent.GameEventType type, string message){
        GameEvent gameEvent = new GameEvent();
        gameEvent.type = type;
        gameEvent.message = message;

        events.Enqueue(gameEvent);        
    }

}
