// Stand-in for the Silverlight SDK's helper script (Silverlight.js), which no registry serves:
// createObject writes the plug-in's <object> element, with its <param>s and the alt HTML that the
// browser shows where the plug-in is missing, into the parent element.
var Silverlight = window.Silverlight || {};

Silverlight.createObject = function (source, parentElement, id, properties, events, initParams, userContext) {
    var names = { isWindowless: 'windowless', framerate: 'maxFramerate' };
    var props = properties || {};
    var attr = function (text) {
        return String(text).replace(/&/g, '&amp;').replace(/"/g, '&quot;').replace(/</g, '&lt;');
    };
    var param = function (name, value) {
        return '<param name="' + name + '" value="' + attr(value) + '" />';
    };
    var html = '<object id="' + attr(id) + '" data="data:application/x-silverlight-2,"'
        + ' type="application/x-silverlight-2" width="' + attr(props.width) + '" height="' + attr(props.height) + '">'
        + param('source', source);
    if (initParams) html += param('initParams', initParams);
    for (var key in props) {
        if (key != 'width' && key != 'height' && key != 'alt' && props[key] !== '')
            html += param(names[key] || key, props[key]);
    }
    html += (props.alt || 'This content needs the Silverlight plug-in.') + '</object>';

    if (typeof parentElement == 'string') parentElement = document.getElementById(parentElement);
    if (parentElement) parentElement.innerHTML = html;
    return html;
};
